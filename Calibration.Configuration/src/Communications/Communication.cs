namespace Calibration.Configuration.Communications
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Основа для всех протоколов.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class Communication
    {
        #region Fields

        /// <summary>
        /// Local id.
        /// </summary>
        [NonSerialized]
        [IgnoreDataMember]
        private Guid _id;

        #endregion

        /// <inheritdoc />
        protected Communication()
        {
            // Id is per instance and never serialized, so an object read back gets a fresh Guid
            // rather than a saved one.
            _id = Guid.NewGuid();
        }

        /// <summary>
        /// On deserialized method.
        /// </summary>
        [OnDeserialized]
        private void OnDeserializedMethod(StreamingContext context)
        {
            // Deserializers that bypass constructors would leave _id empty; regenerating it here
            // keeps Ids distinct.
            _id = Guid.NewGuid();
        }

        /// <summary>
        /// Id.
        /// </summary>
        [IgnoreDataMember]
        public Guid Id
        {
            get => _id;
        }
    }
}

using System.Runtime.Serialization;

namespace Configurer.CommonObjects.ValueTypes
{
    /// <summary>
    /// One possible value of an enumeration parameter: its number and its title.
    /// </summary>
    [DataContract]
    public class Enum
    {
        public Enum(int value, string title)
        {
            Value = value;
            Title = title;
        }

        [DataMember]
        public int Value { get; private set; }

        [DataMember]
        public string Title { get; private set; }

        public override bool Equals(object obj) => obj is Enum other && other.Value == Value && other.Title == Title;

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Title;
    }
}

namespace Configurer.CommonObjects.CommunicationClasses
{
    /// <summary>
    /// How one parameter or attribute is reached on the device; Id identifies it there.
    /// </summary>
    public interface IParametersCommunication
    {
        object Id { get; }
    }
}

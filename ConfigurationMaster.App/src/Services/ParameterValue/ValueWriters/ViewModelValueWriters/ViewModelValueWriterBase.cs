/*
 * Gives input writers an element-type test that ValueService uses to choose the writer for a given
 * parameter.
 */
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ViewModelValueWriters;

public abstract class ViewModelValueWriterBase
{
    private readonly ElementType _elementType;

    protected ViewModelValueWriterBase(ElementType elementType)
    {
        _elementType = elementType;
    }

    public bool IsSatisfied(ElementType elementType)
    {
        // Exactly one element type matches each writer, so two writers sharing a type leave the
        // choice to registration order.
        return elementType == _elementType;
    }
}

/*
 * Gives model writers a type test that ValueService uses to pick the writer for a destination
 * model.
 */
using System;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ModelValueWriters;

public abstract class ValueWriterBase
{
    private readonly Type _type;

    protected ValueWriterBase(Type t)
    {
        _type = t;
    }

    public bool IsSatisfied(ValueModelBase valueModelBase)
    {
        // The comparison is an exact type equality, so a subclass of the registered model type
        // does not match.
        return valueModelBase.GetType() == _type;
    }
}

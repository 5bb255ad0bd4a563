/*
 * Acts as the single entry point between parameter value models and their UI inputs. It holds four
 * injected sets of strategies: converters that build inputs, converters that read inputs back,
 * writers that push model values into inputs, and writers that pull input values into models. Each
 * call takes the first strategy in enumeration order whose IsSatisfied test accepts the key. The
 * key is the element type for three of the sets and the model's runtime type for model writers.
 * When nothing matches, building falls back to a read-only empty string input, reading falls back
 * to an empty string model, and writing does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.Services.ParameterValue.FromViewModelConverters;
using ConfigurationMaster.App.Services.ParameterValue.ToViewModelConverters;
using ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ModelValueWriters;
using ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ViewModelValueWriters;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Attribute;
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Services.ParameterValue;

internal class ValueService : IValueService
{
    /// <summary>
    /// These sequences are enumerated on every call, so registration order decides which strategy
    /// wins when two accept the same key.
    /// </summary>
    private readonly IEnumerable<IValueToViewModelConverter> _valueToViewModelConverters;
    private readonly IEnumerable<IValueFromViewModelConverter> _valueFromViewModelConverters;
    private readonly IEnumerable<IViewModelValueWriter> _viewModelValueWriters;
    private readonly IEnumerable<IModelValueWriter> _modelValueWriters;

    public ValueService(IEnumerable<IValueToViewModelConverter> valueToViewModelConverters,
        IEnumerable<IValueFromViewModelConverter> valueFromViewModelConverters,
        IEnumerable<IViewModelValueWriter> viewModelValueWriters, IEnumerable<IModelValueWriter> modelValueWriters)
    {
        _valueToViewModelConverters = valueToViewModelConverters;
        _valueFromViewModelConverters = valueFromViewModelConverters;
        _viewModelValueWriters = viewModelValueWriters;
        _modelValueWriters = modelValueWriters;
    }

    /// <inheritdoc />
    public InputViewModelBase GetInputViewModel(ParameterMessageModel parameterMessageModel,
        EventHandler<ValueChangedEventArgs> valueChanged)
    {
        // Получаем тип отправляемых данных
        ValueModelBase value = parameterMessageModel.ParameterValueModel;

        // Получаем нужный конвентер по типу
        IValueToViewModelConverter? converter = _valueToViewModelConverters.FirstOrDefault(x =>
            x.IsSatisfied(parameterMessageModel.ElementType));

        // The min, max and unit attributes are looked up before the converter check, and
        // converters receive null for any that are absent.
        AttributeMessageModel? minValAttr = parameterMessageModel.GetMinValueAtribute();
        AttributeMessageModel? maxValAttr = parameterMessageModel.GetMaxValueAtribute();
        AttributeMessageModel? uomAttr = parameterMessageModel.GetUomAtribute();

        // No converter for this element type gives a non-editable, empty string input and attaches
        // no change handler.
        if (converter == null)
        {
            return new StringInputViewModel(string.Empty, isEditable: false);
        }

        return converter.GetInputViewModel(value, minValAttr, maxValAttr, uomAttr, valueChanged);
    }

    /// <inheritdoc />
    public ValueModelBase GetValueModel(InputViewModelBase inputViewModel, ElementType elementType)
    {
        // The result falls back to an empty StringValueModel both when no converter matches and
        // when the matching one returns null.
        ValueModelBase? valueModel = _valueFromViewModelConverters.FirstOrDefault(x => x.IsSatisfied(elementType))
            ?.GetModel(inputViewModel);
        valueModel ??= new StringValueModel(string.Empty);

        return valueModel;
    }

    /// <inheritdoc />
    public void SetValue(InputViewModelBase destViewModel, ValueModelBase sourceModel, ElementType elementType)
    {
        // The writer is chosen by element type. With no match the input keeps its current value
        // and no error is raised.
        _viewModelValueWriters.FirstOrDefault(x => x.IsSatisfied(elementType))?.SetValue(destViewModel, sourceModel);
    }

    /// <inheritdoc />
    public void SetValue(ValueModelBase destModel, InputViewModelBase sourceViewModel)
    {
        // Model writers are chosen by the destination model's exact runtime type, not by element
        // type. An unmatched model is left unchanged.
        _modelValueWriters.FirstOrDefault(x => x.IsSatisfied(destModel))?
            .SetValue(destModel, sourceViewModel);
    }
}

/*
 * Contract for converters that turn a device value model into an input view model for editing;
 * IsSatisfied says by element type whether a converter fits, so a caller can choose one converter
 * from several for each value.
 */
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.Attribute;
using ConfigurationMaster.Model.Communication.Values;

using System;

namespace ConfigurationMaster.App.Services.ParameterValue.ToViewModelConverters;

internal interface IValueToViewModelConverter
{
    /// <summary>
    /// Min, max and unit attributes are nullable, so an implementation must cope with any of them
    /// being absent; the valueChanged handler comes with every call.
    /// </summary>
    InputViewModelBase GetInputViewModel(ValueModelBase valueModel, AttributeMessageModel? minValAttr, AttributeMessageModel? maxValAttr, AttributeMessageModel? uomAttr, EventHandler<ValueChangedEventArgs> valueChanged);

    /// <summary>
    /// Данный конвертер может обработать такие типы?
    /// </summary>
    /// <param name="elementType"></param>
    /// <returns></returns>
    bool IsSatisfied(ElementType elementType);
}

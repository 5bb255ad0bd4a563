/*
 * Holds the parameter table rows as a flat list. Borders are laid out so that only the first row
 * draws a top edge and every row draws a bottom edge, which avoids doubled lines between rows.
 * Incoming values are matched to rows by parameter id and applied through the IValueService taken
 * from ServiceInjector. The value column width is derived from the table width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.Controls;
using ConfigurationMaster.App.Services.ParameterValue;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Services;

namespace ConfigurationMaster.App.ViewModels.ParameterTable;

internal class ParameterTableViewModel : ViewModelBase
{
    internal List<ParameterTableItemViewModel> Items { get; }

    private double _width;
    
    
    private readonly IValueService _valueService;

    internal ParameterTableViewModel(List<ParameterTableItemViewModel> items)
    {
        Items = items;
        _valueService = ServiceInjector.GetService<IValueService>();
        // Borders are set up once here and again after each Add, so rows inserted into Items
        // directly keep whatever borders they had.
        RecalBorders();
    }

    internal void Disable(string reason)
    {
        foreach (var item in Items)
        {
            item.ParameterValue.Disable(reason);
        }
    }

    internal void Enable()
    {
        foreach (var item in  Items)
        {
            item.ParameterValue.Enable();
        }
    }

    internal void Add(ParameterTableItemViewModel itemViewModel)
    {
        Items.Add(itemViewModel);
        RecalBorders();
    }

    /// <summary>
    /// The dictionary keys are ignored: each row scans the values for a matching Id, and the first
    /// match wins. Rows without a message keep their current value.
    /// </summary>
    internal void UpdateValues(Dictionary<string, ParameterMessageModel> parameterMessageModels)
    {
        foreach (var item in Items)
        {
            var currentParameterId = item.ParameterId;
            var parameterMessageModel = parameterMessageModels.Values.FirstOrDefault(x => x.Id == currentParameterId);
            if (parameterMessageModel is null)
                continue;
            _valueService.SetValue(item.ParameterValue, parameterMessageModel.ParameterValueModel, parameterMessageModel.ElementType);
        }
    }

    internal void SetWidth(double newValue)
    {
        // The stored width is the raw value, not the clamped one, so repeated calls with the same
        // raw width do nothing.
        if (_width.Equals(newValue))
            return;
        _width = newValue;
        // Widths below 500 are treated as 500. For example, 400 gives a value column of 150 and
        // 1000 gives 300.
        var validNewValue = Math.Max(newValue, 500);
        var valueColumnWidth = new GridLength(validNewValue * 0.3);
        foreach (var item in Items)
        {
            item.ValueColumnWidth = valueColumnWidth;
        }
    }

    private void RecalBorders()
    {
        var i = 0;
        foreach (var item in Items)
        {
            // Converting true gives 1 and false gives 0, so only index 0 gets a top border.
            var topBorder = Convert.ToInt16(i == 0);
            var bottomBorder = 1;
            item.TopBorder = topBorder;
            item.BottomBorder = bottomBorder;
            i++;
        }
    }

    /// <summary>
    /// Returns null when no row has the given id.
    /// </summary>
    internal ParameterTableItemViewModel GetItem(Guid parameterId)
    {
        return Items.FirstOrDefault(x => x.ParameterId == parameterId);
    }
}

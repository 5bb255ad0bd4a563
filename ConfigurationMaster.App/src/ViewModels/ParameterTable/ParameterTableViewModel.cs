/*
 * Owns the row list and applies table-wide operations: enabling or disabling every input, pushing
 * received values into matching rows, sizing the value column and recomputing borders. Add
 * recalculates borders after each insertion. Items is the caller's own list, so rows added to it
 * directly skip that step.
 */
using Avalonia.Controls;
using ConfigurationMaster.App.Services;
using ConfigurationMaster.App.Services.ParameterValue;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Services;
using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels.ParameterTable;

internal class ParameterTableViewModel : ViewModelBase
{
    private double _width;
    private readonly IValueService _valueService;
    internal List<ParameterTableItemViewModel> Items { get; }

    internal ParameterTableViewModel(List<ParameterTableItemViewModel> items)
    {
        Items = items;
        _valueService = ServiceInjector.GetService<IValueService>();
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
        foreach (var item in Items)
        {
            item.ParameterValue.Enable();
        }
    }

    internal void Add(ParameterTableItemViewModel itemViewModel)
    {
        Items.Add(itemViewModel);
        RecalBorders();
    }

    internal void UpdateValues(
        Dictionary<string, ParameterMessageModel> parameterMessageModels)
    {
        foreach (var item in Items)
        {
            var currentParameterId = item.ParameterId;
            // A linear search of all messages for each row, matched by Id; rows with no message
            // keep their current value.
            var messageModel =
                parameterMessageModels.Values.FirstOrDefault(x => x.Id == currentParameterId);

            if (messageModel != null)
            {
                _valueService.SetValue(item.ParameterValue, messageModel.ParameterValueModel,
                    messageModel.ElementType);
            }
        }
    }

    internal void SetWidth(double newValue)
    {
        // Repeated calls with the same width do nothing. The value column is 30% of the width,
        // with the width floored at 500: 800 gives 240, and 300 gives 150.
        if (_width.Equals(newValue))
            return;
        _width = newValue;
        var calculatedWidth = Math.Max(newValue, 500);
        var gridLength = new GridLength(calculatedWidth * 0.3);
        foreach (var item in Items)
        {
            item.ValueColumnWidth = gridLength;
        }
    }

    private void RecalBorders()
    {
        var i = 0;
        foreach (var item in Items)
        {
            // Only the first row gets a top border. For three rows the tops are 1, 0, 0 and the
            // bottoms 1, 1, 1, so each line between rows is drawn once, by the upper row's bottom
            // edge.
            var topBorder = Convert.ToInt16(i == 0);
            var bottomBorder = 1;
            item.TopBorder = topBorder;
            item.BottomBorder = bottomBorder;
            i++;
        }
    }

    internal ParameterTableItemViewModel? GetItem(Guid parameterId)
    {
        // Returns null when no row has that id.
        return Items.FirstOrDefault(x => x.ParameterId == parameterId);
    }
}

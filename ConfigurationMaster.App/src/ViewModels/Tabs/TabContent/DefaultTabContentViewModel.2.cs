/*
 * Builds the default tab's two-column parameter view for one wizard step. The first constructor
 * splits the given parameters into ungrouped ones and ones whose group belongs to the step, then
 * turns them into numbered, linked nodes: one run for the ungrouped parameters and one group node
 * per group name. The combined nodes pass through SeparateByGroups, and the resulting children
 * become the left and right ParameterListViewModel. The second constructor fills both lists from
 * CreateTestNodes2 and keeps Parameters empty. Queries for parameter ids and changed parameters
 * merge the answers of both lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.Services;
using ConfigurationMaster.App.Services.ParameterValue;
using ConfigurationMaster.App.ViewModels.Inputs;
using ConfigurationMaster.App.ViewModels.ParameterList;
using ConfigurationMaster.Model;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Services;
using DynamicData;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent;

internal class DefaultTabContentViewModel : TabContentViewModelBase
{
    private readonly IValueService _valueService;
    public Step Step { get; }
    public List<Parameter> Parameters { get; }
    private ParameterListViewModel LeftList { get; }
    private ParameterListViewModel RightList { get; }

    public DefaultTabContentViewModel(Guid tabId, string tabName, IDeviceContext deviceContext, WizardRoot wizardRoot, List<Parameter> parameters, EventHandler<ParameterUpdatedEventArgs> parameterUpdated, Step step) : base(tabId, tabName, TabContentType.Default, deviceContext)
    {
        Parameters = parameters;
        Step = step;
        _valueService = ServiceInjector.GetService<IValueService>();
            
            
        // A parameter is kept only when its group's name matches a group of the step. A parameter
        // whose group is not in the step ends up in neither this list nor the ungrouped one.
        var groupParameters = parameters
            .Where(x => x.Group != null && step.Groups.Select(sg => sg.Name).Contains(x.Group.Name))
            .Select(p => p).ToList();

        var nonGroupedParameters = parameters.Where(x => x.Group == null).Select(p => p).ToList();
            
        var parameterDictionary = deviceContext.GetParameters();
        // One shared counter, passed by ref, gives every node a running number. For example, with
        // three ungrouped parameters and one group of two, the ungrouped nodes get 0 to 2, the
        // group node 3 and its children 4 and 5.
        int number = 0;
            
        var nonGroupedNodes = GetParameterNodes(nonGroupedParameters, parameterDictionary, null, ref number, parameterUpdated, wizardRoot);

        var groupedNodes = GetGroupNodes(groupParameters, parameterDictionary, ref number, parameterUpdated, wizardRoot);
            
        // Union keeps the ungrouped nodes ahead of the group nodes and drops duplicates by
        // equality before the split.
        var groupedNotEmpty = nonGroupedNodes.Union(groupedNodes).Select(p => p).ToList().SeparateByGroups();
        
        // With more than two parts, the last part's children are appended to the second part so
        // they still show up in the right column.
        if (groupedNotEmpty.Count > 2)
        {
            groupedNotEmpty[1].Children.Add(groupedNotEmpty.Last().Children);
        }

        var leftList = new List<ListNodeViewModel>();
        // An empty split leaves both columns as empty lists rather than indexing into nothing.
        if (groupedNotEmpty.Any())
        {
            leftList = groupedNotEmpty[0].Children;
        }
        var rightList = new List<ListNodeViewModel>(); 
        
        if (groupedNotEmpty.Count > 1)
        {
            rightList = groupedNotEmpty[1].Children;
        }

        LeftList = new ParameterListViewModel(leftList);
        RightList = new ParameterListViewModel(rightList);
        
        TabShowed += (sender, args) =>
        {
            Console.WriteLine("Default showed");
        };
        TabHidden += (sender, args) =>
        {
            Console.WriteLine("Default hidden");
        };
    }

    public DefaultTabContentViewModel(Guid tabId, string tabName, IDeviceContext deviceContext, EventHandler<ParameterUpdatedEventArgs> parameterUpdatedEventHandler, Step step) : base(tabId, tabName, TabContentType.Default, deviceContext)
    {
        Step = step;
        Parameters = new List<Parameter>();
        _valueService = ServiceInjector.GetService<IValueService>();

        // Both columns are filled by the same split as above, but from nodes built by
        // CreateTestNodes2 rather than from step parameters.
        var testGroups = ListNodeViewModelExtensions.CreateTestNodes2(parameterUpdatedEventHandler).SeparateByGroups();

        var leftList = new List<ListNodeViewModel>();
        if (testGroups.Any())
        {
            leftList = testGroups[0].Children;
        }
        var rightList = new List<ListNodeViewModel>();

        if (testGroups.Count > 1)
        {
            rightList = testGroups[1].Children;
        }

        LeftList = new ParameterListViewModel(leftList);
        RightList = new ParameterListViewModel(rightList);
    }

    internal override HashSet<Guid> GetParameterIds()
    {
        // Ids from both columns are merged into one set, so an id present in both appears once.
        return LeftList.GetParameterIds().Union(RightList.GetParameterIds()).ToHashSet();
    }
        

    internal override List<ParameterViewModel> GetChangedParameters()
    {
        var modifiedParams = LeftList.GetChangedParameters().Union(RightList.GetChangedParameters());
        return modifiedParams.ToList();
    }

    /// <summary>
    /// Builds one node per parameter, in input order. Each node takes the current shared number,
    /// which is then advanced, and is linked to the node before it through SetNext. The chain
    /// starts fresh at null on every call, so separate calls produce separate chains.
    /// </summary>
    private List<ListNodeViewModel> GetParameterNodes(List<Parameter> parameters, Dictionary<string, ParameterMessageModel> parameterMessageModels, ListNodeViewModel? parent, ref int currentNumber, EventHandler<ParameterUpdatedEventArgs> parameterUpdated, WizardRoot wizardRoot)
    {
        var nodes = new List<ListNodeViewModel>();

        ListNodeViewModel? prevNode = null;
        
        foreach (var p in parameters)
        {

            var node = CreateParameterNode(p, parameterMessageModels, parent, prevNode, currentNumber, parameterUpdated, wizardRoot);
            currentNumber++;
            
            if (prevNode != null)
            {
                prevNode.SetNext(node);
            }
            prevNode = node;
            
            nodes.Add(node);
        }

        return nodes;
    }

    private List<ListNodeViewModel> GetGroupNodes(List<Parameter> parameters, Dictionary<string, ParameterMessageModel> parameterMessageModels, ref int currentNumber, EventHandler<ParameterUpdatedEventArgs> parameterUpdated, WizardRoot wizardRoot)
    {
        var nodes = new List<ListNodeViewModel>();
            
        // Collects distinct group names. A group with a null name is keyed as an empty string.
        // Only the names are kept, as a set.
        var groupNames = parameters.Where(x => x.Group != null).Select(x => x.Group).DistinctBy(g => g?.Name ?? string.Empty).ToDictionary(gr => gr?.Name ?? string.Empty, gr => gr?.Description ?? string.Empty).Keys.ToHashSet();

        // Parameters are bucketed by group name using the same empty-string fallback, so each name
        // in the set above maps to its parameters.
        var paramsGroupDict = parameters.Where(p => p.Group != null).GroupBy(x => x.Group?.Name ?? string.Empty).Select(gr => new { Key = gr.Key, parameters = gr.ToList()}).ToDictionary(x => x.Key, x => x.parameters);
            
        ListNodeViewModel? prevNode = null;
            
        foreach (string groupName in groupNames)
        {
            var groupedParameters = paramsGroupDict.GetValueOrDefault(groupName, new List<Parameter>());
                
            if (!groupedParameters.Any()) continue;
                
            var id = Guid.NewGuid();
                
            // The group node takes its number before its children, so children are numbered right
            // after their group. Group nodes form their own chain, separate from the ungrouped
            // nodes.
            var groupNode = new ParameterGroupViewModel(groupName, groupName, id, null, prevNode, currentNumber);
            currentNumber++;
                
            // Passing the group node as parent makes it the parent of the inner nodes, and the
            // shared counter keeps counting across groups.
            var innerNodes = GetParameterNodes(groupedParameters, parameterMessageModels, groupNode, ref currentNumber, parameterUpdated, wizardRoot);
                
            foreach (var innerNode in innerNodes)
            {
                groupNode.Add(innerNode);
            }
            if (prevNode != null)
            {
                prevNode.SetNext(groupNode);
            }
            prevNode = groupNode;
            nodes.Add(groupNode);
        }

        return nodes;
    }

    private ParameterViewModel CreateParameterNode(Parameter parameter, Dictionary<string, ParameterMessageModel> parameterMessageModels, ListNodeViewModel? parent, ListNodeViewModel? prevNode, int currentNumber, EventHandler<ParameterUpdatedEventArgs> parameterUpdated, WizardRoot wizardRoot)
    {
        // Device data is looked up by the parameter's communication Uid. When nothing is found,
        // parameterMessage stays null and every later fallback applies.
        parameterMessageModels.TryGetValue(parameter.Com.Uid, out var parameterMessage);

        // The display name comes from DefaultName first, then the device's name, then the
        // parameter Id.
        var name = parameter.DefaultName ?? parameterMessage?.Name ?? parameter.Id;
        var fullName = parameterMessage?.FullName ?? parameter.Id;
            
        var elementType = parameterMessage?.ElementType ?? ElementType.Empty;

        // The placeholder is an empty string input whose changes are reported with Guid.Empty,
        // since no device id is known.
        InputViewModelBase inputVM = new StringInputViewModel(string.Empty, false);
        inputVM.ValueChanged += (sender, args) =>
        {
            parameterUpdated.Invoke(sender, new ParameterUpdatedEventArgs(Guid.Empty, args));
        };

        if (parameterMessage != null)
        {
            // When device data exists, the value service supplies the input instead, and its
            // changes are reported under the device message's Id.
            inputVM = _valueService.GetInputViewModel(parameterMessage,  (sender, args) =>
            {
                parameterUpdated.Invoke(sender, new ParameterUpdatedEventArgs(parameterMessage.Id, args));
            });
        }
        
        // Without device data, a fresh Guid gives the node an id that differs on each build.
        var id = parameterMessage?.Id ?? Guid.NewGuid();

        // The min/max view model is built even when parameterMessage is null.
        var minMaxValue = new ParameterMinMaxValueViewModel(parameterMessage);
            
        var node = new ParameterViewModel(this, wizardRoot, parameter, id, name, fullName, parameter.Com.Uid, parent, prevNode, currentNumber, parameterUpdated, elementType, minMaxValue, inputVM);

        return node;
    }
        
}

/*
 * Builds the two-column parameter view for one wizard step. It filters the step's parameters to
 * the step's groups and walks them in order into linked top-level parameter and group nodes. The
 * result goes through SeparateByGroups and is split between a left and a right
 * ParameterListViewModel. Each parameter node is matched to the device's parameter description by
 * its Com.Uid, which picks its name, element type and editor. Editor changes are forwarded to the
 * parameterUpdated handler with the device parameter id, and the id and changed-parameter queries
 * combine both columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigurationMaster.App.Extensions;
using ConfigurationMaster.App.Models.EventArgs;
using ConfigurationMaster.App.Models.EventArgs.Tab;
using ConfigurationMaster.App.Services;
using ConfigurationMaster.App.Models;
using ConfigurationMaster.App.Services.ParameterValue;
using ConfigurationMaster.App.ViewModels.ParameterList;
using ConfigurationMaster.Model;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.DeviceData;
using ConfigurationMaster.Services;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent;

internal class DefaultTabContentViewModel : TabContentViewModelBase
{
    private readonly IValueService _valueService;

    public Model.Step Step { get; }
    public List<Parameter> Parameters { get; }
    
    private ParameterList.ParameterListViewModel LeftList { get; }
    private ParameterList.ParameterListViewModel RightList { get; }

    public DefaultTabContentViewModel(Guid tabId, string tabName, IDeviceContext deviceContext, WizardRoot wizardRoot, List<Parameter> parameters, EventHandler<Models.EventArgs.ParameterUpdatedEventArgs> parameterUpdated, Model.Step step) :
        base(tabId, tabName, Models.Enum.TabContentType.Default, deviceContext)
    {
        Parameters = parameters;
        Step = step;
        _valueService = ServiceInjector.GetService<IValueService>();
        
        var parameterMessageModels = deviceContext.GetParameters();

        // Keeps parameters with no group or an empty group name, plus those whose group name is
        // listed in the step's groups; order is kept, which matters because BuildNodesInOrder
        // merges only consecutive parameters of one group.
        List<Parameter> parameterList = parameters.Where(x => x.Group == null || string.IsNullOrEmpty(x.Group.Name) || step.Groups.Select(sg => sg.Name).Contains(x.Group.Name)).ToList();
        
        // Running display number shared by every group and parameter node; BuildNodesInOrder
        // advances it through ref.
        int currentItemNumber = 0;
        
        var result = BuildNodesInOrder(parameterList, parameterMessageModels, ref currentItemNumber,
            parameterUpdated, wizardRoot).SeparateByGroups();

        // With three or more entries, the last entry's children are appended to the second, so for
        // entries [a, b, c] the right column shows b's children followed by c's.
        if (result.Count > 2)
        {
            result[1].Children.AddRange(result.Last().Children);
        }
        
        
        // An empty result leaves both columns empty, and a single entry leaves the right one
        // empty.
        var leftChildren = new List<ListNodeViewModel>();
        if (result.Any())
        {
            leftChildren = result[0].Children;
        }
        
        var rightChildren = new List<ListNodeViewModel>();
        if (result.Count > 1)
        {
            rightChildren = result[1].Children;
        }

        LeftList = new ParameterList.ParameterListViewModel(leftChildren);
        RightList = new ParameterList.ParameterListViewModel(rightChildren);

        // These handlers only write to the console.
        TabShowed += (sender, args) =>
        {
            Console.WriteLine("Default showed");
        };
        TabHidden += (sender, args) =>
        {
            Console.WriteLine("Default hidden");
        };
    }

    /// <summary>
    /// Builds the columns from ListNodeViewModelExtensions.CreateTestNodes2 rather than device
    /// data; Parameters stays empty and no device parameter lookup is made.
    /// </summary>
    public DefaultTabContentViewModel(Guid tabId, string tabName, IDeviceContext deviceContext,
        EventHandler<Models.EventArgs.ParameterUpdatedEventArgs> parameterUpdatedEventHandler,
        Model.Step step) : base(tabId, tabName, Models.Enum.TabContentType.Default, deviceContext)
    {
        Step = step;
        Parameters = new List<Parameter>();
        _valueService = ServiceInjector.GetService<IValueService>();
        
        
        var parametersList = ListNodeViewModelExtensions.CreateTestNodes2(parameterUpdatedEventHandler);

        var result = parametersList.SeparateByGroups();
        
        var leftChildren = new List<ListNodeViewModel>();
        if (result.Any())
        {
            leftChildren = result[0].Children;
        }
        
        var rightChildren = new List<ListNodeViewModel>();
        if (result.Count > 1)
        {
            rightChildren = result[1].Children;
        }

        LeftList = new ParameterList.ParameterListViewModel(leftChildren);
        RightList = new ParameterList.ParameterListViewModel(rightChildren);
    }

    /// <summary>
    /// Union drops ids that appear in both columns.
    /// </summary>
    internal override HashSet<Guid> GetParameterIds()
    {
        return LeftList.GetParameterIds().Union(RightList.GetParameterIds()).ToHashSet();
    }

    internal override List<ParameterViewModel> GetChangedParameters()
    {
        return LeftList.GetChangedParameters().Union(RightList.GetChangedParameters()).ToList();
    }

    internal override List<ParameterExportModel> GetParametersForExport()
    {
        return Parameters.Select(p => new ParameterExportModel(null, p.NameWithGroup, p.Value ?? string.Empty)).ToList();
    }
    
    
    
     /// <summary>
     /// Walks the parameters once, keeping ungrouped ones as top-level nodes and gathering each run
     /// of consecutive same-group parameters under one ParameterGroupViewModel, which joins the
     /// result only when its run ends. Top-level nodes are chained with SetNext; children are
     /// chained only among themselves. Example: A (no group), B and C (group g), D (no group) gives
     /// A #0, g #1 holding B #2 and C #3, then D #4, linked A→g→D.
     /// </summary>
     private List<ListNodeViewModel> BuildNodesInOrder(List<Parameter> parameters, Dictionary<string, ParameterMessageModel> parameterMessageModels, ref int currentNumber, EventHandler<Models.EventArgs.ParameterUpdatedEventArgs> parameterUpdated, WizardRoot wizardRoot)
     {
         var result = new List<ListNodeViewModel>();
         ListNodeViewModel? prevNode = null;
         
         string? currentGroupName = null;
         ParameterGroupViewModel? currentGroupNode = null; // parent node

         foreach (var parameter in parameters)
         {
             // if group is null
             if (parameter.Group == null || string.IsNullOrEmpty(parameter.Group.Name))
             {
                 // An ungrouped parameter closes any open group; clearing the name makes a later
                 // parameter of that group start a new group node.
                 if (currentGroupNode != null)
                 {
                     result.Add(currentGroupNode);
                     prevNode?.SetNext(currentGroupNode);
                     prevNode = currentGroupNode;
                     // clear group
                     currentGroupNode = null;
                     currentGroupName = null;
                 }
                 
                 var parameterNode = CreateParameterNode(parameter, parameterMessageModels, null,
                     prevNode, currentNumber, parameterUpdated, wizardRoot);
                 
                 currentNumber+=1;
                 prevNode?.SetNext(parameterNode);
                 prevNode = parameterNode;
                 result.Add(parameterNode);
                 continue;
             }

             // A group name that reappears after a different group starts a separate node, so the
             // same name can show twice.
             if (parameter.Group.Name != currentGroupName)
             {
                 if (currentGroupNode != null)
                 {
                     result.Add(currentGroupNode);
                     prevNode?.SetNext(currentGroupNode);
                     prevNode = currentGroupNode;
                 }
                 
                 currentGroupName = parameter.Group.Name;

                 var currentGroupDescription = parameter.Group.Description ?? string.Empty;
                 
                 var id = Guid.NewGuid();
                 // The group node takes the previous top-level node as its predecessor and a
                 // number ahead of its children.
                 currentGroupNode = new ParameterGroupViewModel(currentGroupName, currentGroupDescription, id, null, prevNode, currentNumber);
                 
                 currentNumber+=1;
             }

             
             // currentGroupNode is set here, because currentGroupName is null whenever no group is
             // open and the branch above then runs. The child links after the group's last child,
             // not after top-level nodes.
             var lastNode = currentGroupNode!.Children.LastOrDefault();
             var childNode = CreateParameterNode(parameter, parameterMessageModels, currentGroupNode!,
                 lastNode, currentNumber, parameterUpdated, wizardRoot);
             currentNumber+=1;
             lastNode?.SetNext(childNode);
             currentGroupNode!.Add(childNode);
         }

         if (currentGroupNode != null)
         {
             result.Add(currentGroupNode);
             prevNode?.SetNext(currentGroupNode);
         }
         
         return result;
     }
     
     /// <summary>
     /// Looks up the device description by Com.Uid, which must not be null since a Dictionary
     /// lookup throws on a null key. Without a match the node uses DefaultName or Id as its name,
     /// Id as full name, String as element type, an empty editor whose changes report Guid.Empty,
     /// and a fresh Guid as its id, so it matches no device parameter.
     /// </summary>
     private ParameterViewModel CreateParameterNode(Parameter parameter, Dictionary<string, ParameterMessageModel> parameterMessageModels, 
         ListNodeViewModel? parent, ListNodeViewModel? prevNode, int currentNumber, EventHandler<Models.EventArgs.ParameterUpdatedEventArgs> parameterUpdated,
         WizardRoot wizardRoot)
     {
         parameterMessageModels.TryGetValue(parameter.Com.Uid!, out var parameterMessage);
             
         var parameterName = parameter.DefaultName ?? parameterMessage?.Name ?? parameter.Id;
         var parameterFullName = parameterMessage?.FullName ?? parameter.Id;
         var parameterElementType = parameterMessage?.ElementType ?? ElementType.String;

         // если параметра нет в прошивке - покажем его как пустую строку
         Inputs.InputViewModelBase inputModel = new Inputs.StringInputViewModel(String.Empty, false);
         inputModel.ValueChanged += (sender, args) =>
         {
             parameterUpdated.Invoke(sender, new Models.EventArgs.ParameterUpdatedEventArgs(Guid.Empty,
                 args));
         };

         // The empty editor is replaced and its handler stays on the discarded instance; the value
         // service editor reports the device parameter's Id.
         if (parameterMessage != null)
         {
             // тут прокидываем, какой id нужно обновлять, если произойдет ValueChanged, тот и обновляем
             inputModel =  _valueService.GetInputViewModel(parameterMessage, (sender, args) =>
             {
                 parameterUpdated.Invoke(sender, new Models.EventArgs.ParameterUpdatedEventArgs(parameterMessage.Id,
                     args));
             });
         }
         

         var minMaxValueViewModel = new ParameterList.ParameterMinMaxValueViewModel(parameterMessage);
         var parameterId = parameterMessage?.Id ?? Guid.NewGuid();
         
         var param = new ParameterList.ParameterViewModel(this, wizardRoot, parameter, parameterId, parameterName, parameterFullName, 
             parameter.Com.Uid!, parent, prevNode, currentNumber, parameterUpdated, parameterElementType, minMaxValueViewModel, 
             inputModel);
         
         return param;
     }
}

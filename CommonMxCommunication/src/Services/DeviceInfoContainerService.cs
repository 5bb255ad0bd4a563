/*
 * Reads a device's identity details once, at construction, from two configuration subtrees. Each
 * field is found by searching a subtree for a node with a fixed UID. The bytes of that node's
 * modificator with header 6 are then converted by a converter chosen from the node's type. Text
 * fields come from infoNode and numeric ones from snmpNode, and GetInfo returns the same snapshot
 * every time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.CommunicationClasses;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Factories;
using CommonMxCommunication.Interfaces;

namespace CommonMxCommunication.Services;

/// <summary>
/// Plain holder filled once by DeviceInfoContainerService; all setters stay public, so callers of
/// GetInfo can change the shared snapshot.
/// </summary>
public class DeviceInfoContainer
{
    public string? DeviceName { get; set; }
    public ulong DeviceSeriesNum { get; set; }
    public string? DeviceSeriesName { get; set; }
    public string? ModuleName { get; set; }
    public string? OrganizationName { get; set; }
    public string? OrganizationEmail { get; set; }

    public ulong EnterprisesCompanyNum { get; set; }
    public ulong DeviceTypeNum { get; set; }
}

[System.Runtime.Serialization.DataContract(IsReference = true)]
public class DeviceInfoContainerService : IDeviceInfoContainerService, IDeviceService
{
    private readonly DeviceInfoContainer _info;
    /// <summary>
    /// These are matched against Node.UID in FindNodeByOid. The first three are searched under
    /// snmpNode and the rest under infoNode.
    /// </summary>
    private const int EnterpriseCompanyOIDUid = 1203712;
    private const int SeriesOIDUid = 1203968;
    private const int DeviceOIDUid = 1204224;
    private const int ModuleNameUid = 1351424;
    private const int OrganizationUid = 1351680;
    private const int OrganizationEmailUid = 1351936;
    private const int SeriesNameUid = 1352192;
    private const int DeviceNameUid = 1352448;

    private static readonly IReadOnlyList<int> ModificatorsToAttributes = new List<int> { 6 };

    public string Name => "IDeviceInfoContainerService";

    public DeviceInfoContainerService(Node infoNode, Node snmpNode)
    {
        // A missing text node, or one with no header-6 modificator, leaves its property null.
        _info = new DeviceInfoContainer()
        {
            ModuleName = (string)GetNodeValue(FindNodeByOid(infoNode, ModuleNameUid)),
            OrganizationName = (string)GetNodeValue(FindNodeByOid(infoNode, OrganizationUid)),
            OrganizationEmail = (string)GetNodeValue(FindNodeByOid(infoNode, OrganizationEmailUid)),
            DeviceSeriesName = (string)GetNodeValue(FindNodeByOid(infoNode, SeriesNameUid)),
            DeviceName = (string)GetNodeValue(FindNodeByOid(infoNode,DeviceNameUid)),
            EnterprisesCompanyNum = (ulong?)GetNodeValue(FindNodeByOid(snmpNode, EnterpriseCompanyOIDUid)) ?? 0,
            DeviceSeriesNum = (ulong?)GetNodeValue(FindNodeByOid(snmpNode,SeriesOIDUid)) ?? 0,
            DeviceTypeNum = (ulong?)GetNodeValue(FindNodeByOid(snmpNode, DeviceOIDUid)) ?? 0
        };
    }

    /// <summary>
    /// Find Node with oid using Depth-first search 
    /// </summary>
    private Node? FindNodeByOid(Node root, int uid)
    {
        // Only descendants are compared, never root itself. Each child is checked and then
        // searched fully before its next sibling, so the first match in pre-order wins; null means
        // the UID is absent below root.
        foreach (Node child in root.Children)
        {
            if (child.UID == uid)
                return child;

            Node? result = FindNodeByOid(child, uid);
            if (result != null)
                return result;
        }
        return null;
    }

    /// <summary>
    /// Получить конвертированное значение узла.
    /// </summary>
    /// <param name="node">Узел из дерева параметров</param>
    /// <returns>Конвертированное значение</returns>
    private object GetNodeValue(Node? node)
    {
        if (node == null)
            return null;
        // The converter type comes from GetElementType, which may override the node's declared
        // value type.
        var converter = ConverterFactory.GetConverter(
            GetElementType(node.Property.ValueType, node.Modificators), node);

        return GetDefaultValue(node, converter);
    }

    /// <summary>
    /// Возвращает сведения об устройстве
    /// </summary>
    /// <returns>DeviceInfoContainer</returns>
    public DeviceInfoContainer GetInfo() => _info;

    private object? GetDefaultValue(Node node, IModbusValueConverter converter)
    {
        // Only the first modificator with header 6 counts; without one the value is null and no
        // conversion runs.
        var valueArray = node.Modificators.FirstOrDefault(mod => mod.Header == 6).Value;

        if (valueArray == null)
        {
            return null;
        }

        return converter.Convert(valueArray);
    }

    /// <summary>
    /// Получить тип элемента.
    /// </summary>
    /// <param name="deviceType">Тип устройства</param>
    /// <param name="modificators">Модификаторы</param>
    /// <returns>Тип элемента</returns>
    private ElementType GetElementType(ValueTypes deviceType, IEnumerable<NodeModificator> modificators)
    {
        // A header-9 modificator whose first byte is 4 makes the node convert as AnalogOutput.
        // Otherwise the node's own ValueType decides.
        var paramType = modificators.FirstOrDefault(mod => mod.Header == 9);
        if (paramType.Value is not null && paramType.Value[0] == 4)
            return ElementType.AnalogOutput;
        return deviceType;
    }
}

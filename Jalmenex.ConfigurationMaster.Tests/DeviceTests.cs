/*
 * Tests Device reading and writing over a fake link. Each test builds a two-level parameter tree
 * and a matching set of device values, then calls WriteParameters or ReadParameters. The tests
 * check which parameters reach the link, that validation happens before any write, how change
 * marks end up, and the offline error. xUnit creates a new class instance for each test, so the
 * fields and the fake's recorded writes start fresh every time.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.ProjectClasses;
using Xunit;
using Attribute = Configurer.CommonObjects.ConfigurationClasses.Attribute;

namespace Jalmenex.ConfigurationMaster.Tests;

public class DeviceTests
{
    private readonly TestDeviceCommunication _communication = new();
    /// <summary>
    /// Ids 1 and 2 are the keys the fake link uses in DeviceValues for these two parameters.
    /// </summary>
    private readonly Parameter _setPoint = new("Set point", ElementType.Float, 1f, new TestParameterCommunication(1));
    private readonly Parameter _name = new("Name", ElementType.String, "old", new TestParameterCommunication(2));
    private readonly Device _device;

    public DeviceTests()
    {
        var root = new ParameterCatalogue("Root");
        var group = new ParameterCatalogue("Group");
        root.Parameters.Add(_setPoint);
        root.SubCatalogues.Add(group);
        group.Parameters.Add(_name);
        // Gives the set point an upper limit of 100, which the invalid-value test breaks by
        // assigning 500.
        _setPoint.Attributes.Add(new Attribute(_setPoint, "Максимальное значение", ElementType.Float, 100f));
        // Device values start equal to the parameter values, so neither parameter differs from the
        // device until a test changes one.
        _communication.DeviceValues[1] = 1f;
        _communication.DeviceValues[2] = "old";
        _device = new Device(root, _communication, "DEV1");
    }

    [Fact]
    public async Task WriteParameters_writes_only_changed_parameters_and_clears_their_mark()
    {
        _name.Value = "new";

        var result = await _device.WriteParameters();

        Assert.Equal(new[] { _name }, _communication.Written);
        Assert.Equal("new", _communication.DeviceValues[2]);
        Assert.Equal(new[] { _name }, result.UpdatedParameters);
        Assert.False(_name.IsChanged);
    }

    [Fact]
    public async Task WriteParameters_leaves_out_a_changed_read_only_parameter()
    {
        // Created with read access only, so its change must not be sent even though it is marked
        // as changed.
        var serial = new Parameter("Serial", ElementType.String, "S1", new TestParameterCommunication(3), AccessRights.Read);
        var root = new ParameterCatalogue("Root");
        root.Parameters.Add(serial);
        root.Parameters.Add(_name);
        var device = new Device(root, _communication, "DEV1");
        serial.Value = "S2";
        _name.Value = "new";

        await device.WriteParameters();

        Assert.Equal(new[] { _name }, _communication.Written);
    }

    [Fact]
    public async Task WriteParameters_refuses_a_changed_invalid_value_and_writes_nothing()
    {
        _name.Value = "new";
        _setPoint.Value = 500f;

        // The name is a valid change, yet Written stays empty: the whole set is checked before
        // anything is handed to the link.
        await Assert.ThrowsAsync<ParameterErrorValueException>(() => _device.WriteParameters());

        Assert.Empty(_communication.Written);
    }

    [Fact]
    public async Task ReadParameters_takes_the_device_values_of_the_whole_tree()
    {
        _communication.DeviceValues[1] = 42f;
        _communication.DeviceValues[2] = "device";

        var result = await _device.ReadParameters();

        // The count of two covers the parameter in the root and the one in the nested group, so
        // reading walks the whole tree.
        Assert.Equal(2, result.UpdatedParameters.Count);
        Assert.Equal(42f, _setPoint.Value);
        Assert.Equal("device", _name.Value);
        Assert.False(_setPoint.IsChanged);
    }

    [Fact]
    public async Task ReadParameters_of_an_offline_device_throws_the_offline_error_after_the_retries()
    {
        _communication.IsOffline = true;

        // The fake throws on every call while offline, so however many retries Device makes, the
        // same exception type must come out.
        await Assert.ThrowsAsync<DeviceOfflineException>(() => _device.ReadParameters());
    }
}

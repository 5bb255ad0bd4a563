using Avalonia.Headless.XUnit;
using ConfigurationMaster.App.Services;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.KxyConnection;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.KxyValidation;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.KxyValidation.Model;
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;
using Xunit;
using static ConfigurationMaster.App.Tests.SampleConfigurator;

namespace ConfigurationMaster.App.Tests;

/// <summary>
/// What the connection tabs compute from the wizard answers of the sample devices; the values of
/// some answers are changed by UID.
/// </summary>
public class ConnectionRulesTests
{
    private const string Rs2Warning = " необходимо подключить к RS2 BRIDATRA";

    /// <summary>
    /// The version folder picks the function; only answers of the branch chosen in parametr3
    /// (UID 2003) count; BRIDATRA's terminals are used first, and each expansion module is added
    /// when a count reaches its threshold, with its wiring warning.
    /// </summary>
    [AvaloniaTheory]
    [InlineData("1.1.8", 2, typeof(MellelixConnectionLogic),
        "BRIDATRA DI8 AI4 DO8 AO2", "ПРМ-24.1 DI7 AI0 DO8 AO0", "ПРМ-24.2 DI0 AI2 DO4 AO0", "МУ110-16Р DI0 AI0 DO2 AO0")]
    [InlineData("1.3.2", 2, typeof(MellelixConnectionLogic130),
        "BRIDATRA DI8 AI4 DO8 AO2", "ПРМ-24.1 DI8 AI0 DO8 AO0", "ПРМ-24.2 DI0 AI2 DO4 AO0", "МВ110-8ДФ DI4 AI0 DO0 AO0", "МУ110-16Р DI0 AI0 DO7 AO0")]
    [InlineData("1.1.8", 1, typeof(MellelixConnectionLogic), "BRIDATRA DI8 AI4 DO6 AO2", "ПРМ-24.2 DI0 AI1 DO0 AO0")]
    [InlineData("1.3.2", 1, typeof(MellelixConnectionLogic130),
        "BRIDATRA DI8 AI4 DO6 AO2", "ПРМ-24.1 DI1 AI0 DO0 AO0", "ПРМ-24.2 DI0 AI1 DO0 AO0")]
    public void MellelixTerminalsAndWiringWarnings(string version, int equipment, Type function, params string[] expected)
    {
        var file = WizardFile($"MELLELIX360/BRIDATRA-24.01/{version}/BRIDATRA-24.01.json");
        var root = LoadWizard("BRIDATRA-24.01", file, new Dictionary<int, int> { [2003] = equipment });

        var logic = MellelixConnectionLogicResolver.Create(root, file);
        logic.Execute();

        Assert.IsType(function, logic);
        var connected = logic.DeviceConnections.Where(d => d.IsConnected).ToList();
        Assert.Equal(expected, connected.Select(d =>
            $"{d.Device.Name.Split(' ')[0]} DI{Used(d.Device.Di)} AI{Used(d.Device.Ai)} DO{Used(d.Device.Do)} AO{Used(d.Device.Ao)}"));
        Assert.True(connected[0].IsMain);
        foreach (var module in connected.Skip(1))
        {
            var warning = module.Device.Name switch
            {
                "ПРМ-24.1" => ПРМ_24_1_Device.WarningDescription,
                "ПРМ-24.2" => ПРМ_24_2_Device.WarningDescription,
                _ => Rs2Warning
            };
            Assert.Equal(warning, module.WarningDescription);
        }
    }

    /// <summary>
    /// The validation tab runs the KXY1-M02 function on the answers and publishes its terminal
    /// mapping, which the connection tab lays onto the main module and, past 8 terminals, the
    /// extra one; any configuration error clears the mapping.
    /// </summary>
    [AvaloniaTheory]
    [InlineData("", 8, 4, "Конфигурация корректна")]
    [InlineData("3003=1", 6, 0, "Конфигурация корректна")]
    [InlineData("3001=0", 0, 0, "Не выбран тип схемы")]
    [InlineData("3002=0,3004=0", 0, 0, "Не выбран хладагент", "Не выбран режим компрессоров")]
    [InlineData("3003=5,3008=1", 0, 0, "Нужно больше 16 дискретных входов")]
    [InlineData("3001=2,3028=1", 0, 0, "При конфигурации только конденсаторов нельзя использовать регулирование по байпасу")]
    public void KxyMappingAndConfigurationErrors(string answers, int mainInputs, int extraInputs, params string[] errors)
    {
        var values = answers.Split(',', StringSplitOptions.RemoveEmptyEntries)
            .ToDictionary(a => int.Parse(a.Split('=')[0]), a => int.Parse(a.Split('=')[1]));
        var root = LoadWizard("KXY1-M02", WizardFile("KXY/KXY1-M02/1.0.0/KXY1-M02.json"), values);
        var result = new KxyFunctionResult();
        var validation = new KxyValidationViewModel(Guid.NewGuid(), "Проверка", new DeviceContext(), root, result);
        var connection = new KxyConnectionViewModel(Guid.NewGuid(), "Подключение", new DeviceContext(), result);

        validation.Update();
        connection.Update();

        Assert.Equal(errors, validation.ConfigurationErrors);
        Assert.Equal(errors[0] == "Конфигурация корректна", validation.IsValid);
        Assert.Equal(mainInputs, connection.MainConnection!.Ports.Count(p => p.Port.StartsWith("DI") && p.Text != null));
        Assert.Equal(extraInputs > 0, connection.IsPrmVisible);
        Assert.Equal(extraInputs, connection.PrmConnection?.Ports.Count(p => p.Port.StartsWith("DI") && p.Text != null) ?? 0);
        if (mainInputs > 0)
            Assert.Equal("Компрессор 1: авария", connection.MainConnection.Ports[0].Text);
    }

    private static int Used(IEnumerable<ViewModels.Tabs.TabContent.DeviceConnection.IoValue> terminals) =>
        terminals.Count(t => t.Text != null);
}

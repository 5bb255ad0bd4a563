/*
 * Holds the parameters, identifier and configuration file path of the device being worked on, with
 * parameters keyed by Uid. Update replaces all three at once, while UpdateParameters merges newer
 * parameter models into the existing map. The getters read from that same map, and
 * GetChangedParameters keeps only the entries whose value model reports a change.
 */
using ConfigurationMaster.Model.Communication;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ConfigurationMaster.App.Services;

internal class DeviceContext : IDeviceContext
{
    private Dictionary<string, ParameterMessageModel> _deviceParameters = [];
    private Guid _deviceId = Guid.Empty;
    private string _configurationFilePath = string.Empty;

    public void Update(List<ParameterMessageModel> deviceParameters, Guid deviceId, string configurationFilePath)
    {
        // DistinctBy keeps the first parameter for each Uid, so duplicate Uids do not make
        // ToDictionary throw; for example, two entries with Uid "A" leave only the first. The
        // Select passes items through unchanged.
        _deviceParameters = deviceParameters
            .DistinctBy(x => x.Uid)
            .Select(p => p)
            .ToDictionary(x => x.Uid, p => p);
        _deviceId = deviceId;
        _configurationFilePath = configurationFilePath;
    }

    /// <summary>
    /// Returns the field itself rather than a copy, so a caller that mutates the dictionary changes
    /// this context's state.
    /// </summary>
    public Dictionary<string, ParameterMessageModel> GetParameters() => _deviceParameters;

    public Guid GetDeviceId() => _deviceId;

    public string GetConfigurationFilePath() => _configurationFilePath;

    public ParameterMessageModel? GetParameter(string uid)
    {
        _deviceParameters.TryGetValue(uid, out var parameter);
        return parameter;
    }

    /// <summary>
    /// Entries with a known Uid are overwritten, unknown Uids are added, and parameters that are
    /// not in the list keep their current models.
    /// </summary>
    public void UpdateParameters(List<ParameterMessageModel> parametersToUpdate)
    {
        foreach (var parameter in parametersToUpdate)
        {
            _deviceParameters[parameter.Uid] = parameter;
        }
    }

    /// <summary>
    /// Scans the values linearly by Id rather than by the Uid key, and returns null when nothing
    /// matches.
    /// </summary>
    public ParameterMessageModel? GetParameter(Guid parameterId)
    {
        return _deviceParameters.Values.FirstOrDefault(x => x.Id == parameterId);
    }

    public List<ParameterMessageModel> GetChangedParameters()
    {
        return _deviceParameters.Values.Where(x => x.ParameterValueModel.IsChanged()).ToList();
    }
}

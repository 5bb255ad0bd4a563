/*
 * Fills an offline view model's device configuration list from a string-keyed dictionary of
 * configuration lists, and drives a version picker for the chosen configuration. The constructor
 * wires two callbacks: the offline view model calls LoadVersionsForConfiguration when a
 * configuration is selected, and the versions view model's ValueChanged event resolves the
 * matching configuration to add. Configurations are grouped by a displayed name, which is the
 * first space-separated token when the name contains ")". CleanUp detaches only the event handler.
 */
using Configurer.CommonObjects.Interfaces;
using DevExpress.Xpf.CodeView;
using OfflineCommunication.InfrastructureLayer.Adapters.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OfflineCommunication.InfrastructureLayer.Adapters.Presenters
{
    public class OfflineViewPresenter
    {
        private readonly IReadOnlyDictionary<string, IReadOnlyList<IDeviceConfiguration>> _configurations;
        private readonly OfflineViewModel _offlineViewModel;
        private readonly DeviceConfigurationVersionsViewModel _deviceConfigurationVersionsViewModel;

        public OfflineViewPresenter(IReadOnlyDictionary<string, IReadOnlyList<IDeviceConfiguration>> configurations,
                                    OfflineViewModel offlineViewModel,
                                    DeviceConfigurationVersionsViewModel deviceConfigurationVersionsViewModel)
        {
            _configurations = configurations;
            _offlineViewModel = offlineViewModel ?? throw new ArgumentNullException(nameof(offlineViewModel));
            // The offline view model invokes this delegate itself, so version loading needs no
            // event subscription here.
            _offlineViewModel.LoadVersionsForConfigurationHandler = LoadVersionsForConfiguration;
            _deviceConfigurationVersionsViewModel = deviceConfigurationVersionsViewModel ?? throw new ArgumentNullException(nameof(deviceConfigurationVersionsViewModel));
            _deviceConfigurationVersionsViewModel.ValueChanged += OnSelectedConfigurationConfigurationVersionChanged;

            LoadAllConfigurations();
        }

        private void LoadAllConfigurations()
        {
            var configs = new List<CommunicationsUiControls.ViewModels.DeviceConfigurationViewModel>();
            // Null or empty keys are skipped before their configurations are collected.
            foreach (var key in _configurations.Keys.Where(key => !string.IsNullOrEmpty(key)))
            {
                configs.AddRange(ConfigurationsManager.SelectConfigs(key, _configurations));
            }
            // Clearing before adding replaces the displayed list rather than appending to it.
            _offlineViewModel.DisplayedDeviceConfigs.Clear();
            _offlineViewModel.DisplayedDeviceConfigs.AddRange(configs);
        }

        private void LoadVersionsForConfiguration(CommunicationsUiControls.ViewModels.DeviceConfigurationViewModel selectedConfiguration)
        {
            var selectedConfigurationDisplayedName = GetDisplayedConfigurationName(selectedConfiguration.Name);

            var versions = new List<string>();
            foreach (var config in _configurations)
            {
                // Versions are gathered across every key whose configuration has the same
                // displayed name, compared exactly, so "Pump (A)" and "Pump (B)" both count as
                // "Pump".
                versions.AddRange(config.Value.Where(conf => string.Equals(selectedConfigurationDisplayedName, GetDisplayedConfigurationName(conf.Name), StringComparison.InvariantCulture))
                                              .Select(conf => conf.Version));
            }
            // Reversing before Distinct means the last collected version comes first in
            // PossibleValues and becomes the default selection.
            versions.Reverse();
            _deviceConfigurationVersionsViewModel.PossibleValues = versions.Distinct()
                                                                                  .Select(version => new ComboBoxValues(version, version))
                                                                                  .ToList();
            var firstVersion = _deviceConfigurationVersionsViewModel.PossibleValues.FirstOrDefault();
            // With no versions, the previous selection is kept rather than cleared.
            _deviceConfigurationVersionsViewModel.SelectedValue = firstVersion ?? _deviceConfigurationVersionsViewModel.SelectedValue;
        }

        private void OnSelectedConfigurationConfigurationVersionChanged(object sender, EventArgs e)
        {
            // The handler expects the sender to be the selected version string; any other sender
            // type throws InvalidCastException.
            var selectedConfigurationVersion = (string)sender;
            var selectedConfigurationName = GetDisplayedConfigurationName(_offlineViewModel.SelectedConfiguration.Name);

            foreach (var configs in _configurations)
            {
                // This match uses substring Contains on both name and version, and the first hit
                // in dictionary order wins and ends the search.
                var configuration = configs.Value.FirstOrDefault(conf => conf.Name.Contains(selectedConfigurationName) && conf.Version.Contains(selectedConfigurationVersion));
                if (configuration != null)
                {
                    _offlineViewModel.SelectedConfigurationToAdd = new CommunicationsUiControls.ViewModels.DeviceConfigurationViewModel(configuration, configs.Key, configuration.Bundle.ToString());
                    return;
                }
            }
        }

        private static string GetDisplayedConfigurationName(string configurationName)
        {
            // For "Pump 2 (A)" this returns "Pump", and names without ")" are returned unchanged.
            return configurationName.Contains(")") ? configurationName.Split(' ').FirstOrDefault() : configurationName;
        }

        public void CleanUp()
        {
            _deviceConfigurationVersionsViewModel.ValueChanged -= OnSelectedConfigurationConfigurationVersionChanged;
        }
    }
}

/*
 * Plain data object pairing a title and icon string with a SettingActionType value.
 */
using System;

namespace NORREVO.App.PipelineMauiApp.Views
{
    public class SettingAction
    {
        /// <summary>
        /// The null! initializer only silences nullable warnings; Title and Icon stay null until
        /// assigned.
        /// </summary>
        public string Title { get; set; } = null!;
        public string Icon { get; set; } = null!;
        public SettingActionType Action { get; set; }
    }
}

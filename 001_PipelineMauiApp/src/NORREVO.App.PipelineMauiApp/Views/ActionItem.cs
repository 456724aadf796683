/*
 * Plain data holder pairing a title and icon string with an ActionType value, with no behavior of
 * its own.
 */
using DevExpress.Maui.CollectionView;
using System;

namespace NORREVO.App.PipelineMauiApp.Views
{
    public class ActionItem
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public ActionType Action{ get; set; }

    }
}

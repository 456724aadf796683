/*
 * Fetches the pipeline document list from the web client each time the page appears, binds it to
 * the grid with groups collapsed, and narrows the grid as the user types in the search box.
 * Loading replaces the bound collection, and searching sets only the grid's filter string, so they
 * touch separate state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using DevExpress.Maui.Editors;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Entities;
using Microsoft.Maui.Controls;

namespace NORREVO.App.PipelineMauiApp.Views
{
    public partial class DocumentsLibraryListPage : ContentPage
    {
        /// <summary>
        /// A new collection replaces this one on each load, and the grid is then rebound to it.
        /// </summary>
        ObservableCollection<PipelineDocumentEntity> docs = new();

        public DocumentsLibraryListPage()
        {
            InitializeComponent();                                      // ⚠️ required
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs again whenever the page reappears and is not awaited, so the page shows before
            // the data arrives.
            LoadDataAsync();
        }

        async void LoadDataAsync()
        {
            var response = await PipelineAppWebClient.Client.DocumentBrowse();
            if (response.Success)
            {
                var list = await Task.Run(() => response.Data);
                docs = new ObservableCollection<PipelineDocumentEntity>(list);
            }
            else
            {
                // A failed fetch binds an empty collection, so the grid shows no rows.
                docs = new ObservableCollection<PipelineDocumentEntity>();
            }

            datagrid.ItemsSource = docs;
          
            datagrid.CollapseAllGroups(true);
        }

        async Task<List<PipelineDocumentEntity>> GetDocuments()
        {
            var response = await PipelineAppWebClient.Client.DocumentBrowse();
            if (response.Success)
            {
                return response.Data;
            }
            else
            {
                return new List<PipelineDocumentEntity>();
            }
        }

        void SearchTextChanged(object sender, EventArgs e)
        {
            var text = ((TextEdit)sender).Text.Trim();

            // Filtering starts at two characters, so "a" clears the filter and collapses the
            // groups again.
            if (string.IsNullOrEmpty(text) || text.Length == 1)
            {
                datagrid.FilterString = "";
                datagrid.CollapseAllGroups(true);
                return;
            }

            // Doubling single quotes keeps the text inside the quoted criteria literal, so O'Neil
            // becomes O''Neil.
            var filterText = text.Replace("'", "''");

            datagrid.FilterString =
                $"Contains([Title], '{filterText}') OR Contains([Keywords], '{filterText}') OR Contains([DocNumber], '{filterText}') OR Contains([Department], '{filterText}')";
            // Groups are expanded so that matching rows are visible without opening each group.
            datagrid.ExpandAllGroups(true);
        }
    }

}

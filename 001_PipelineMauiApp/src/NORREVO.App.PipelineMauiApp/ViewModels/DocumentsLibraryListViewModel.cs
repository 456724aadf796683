/*
 * Handles a tap on a library document by downloading that document through a DownloadViewModel and
 * then opening the local copy.
 */
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.App.PipelineMauiApp.Views;
using NORREVO.Entities;
using System;
using static System.Net.WebRequestMethods;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

public class DocumentsLibraryListViewModel : BaseViewModel
{
    public Command<PipelineDocumentEntity> ItemTapped { get; }

    public DocumentsLibraryListViewModel()
    {
        Title = "Document Library2";
        ItemTapped = new Command<PipelineDocumentEntity>(OnItemSelected);
    }

    async void OnItemSelected(PipelineDocumentEntity item)
    {
        if (item == null)
            return;

        // The document key becomes the DocID query parameter of the download request.
        var download = new DownloadViewModel("api/Pipeline/DocumentWithID", new { DocID = item.PipeLineDocKey.ToString() });

        try
        {
            await download.StartDownloadAsync();
        }
        catch (Exception)
        {
        }

        // This runs even after a failed download; LaunchFileAsync then returns early because
        // FilePath stays null.
        try
        {
            await download.LaunchFileAsync();
        }
        catch (Exception)
        {
        }
    }
}

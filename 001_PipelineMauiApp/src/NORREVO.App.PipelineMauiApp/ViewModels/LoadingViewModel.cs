/*
 * Decides the start page. The constructor creates an AuthService and starts CheckUserAuth without
 * waiting for it. CheckUserAuth goes to the HomePage route for an unauthenticated user; otherwise
 * it sends a "ResetCredentials" message and goes to HomeLoggedInPage.
 */
using System;

using NORREVO.App.PipelineMauiApp.Models;
using Microsoft.Maui.Controls;
using NORREVO.App.PipelineMauiApp.Services;

namespace NORREVO.App.PipelineMauiApp.ViewModels;


public class LoadingViewModel : BaseViewModel
{
	private readonly AuthService _authService;

	public LoadingViewModel()
	{
		Title = "Loading";

        _authService = new AuthService();

		CheckUserAuth();


    }

	private async void CheckUserAuth()
	{
		if (!await _authService.IsAuthenticatedAsync())
		{
            await Shell.Current.GoToAsync("//HomePage");
        }
		else
		{
            MessagingCenter.Send<LoadingViewModel>(this, "ResetCredentials");
            await Shell.Current.GoToAsync("//HomeLoggedInPage");
		}
    }

}

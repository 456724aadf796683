/*
 * Exposes an employee's profile as bindable string properties. These cover the name, the address,
 * personal phones and email, and two contact people, each with a name, a relation and two phone
 * numbers, plus work email and phones. Every setter goes through SetProperty so bound views are
 * told of changes, and all backing fields start as null. Both entry points, InitializeAsync with a
 * navigation parameter and ApplyQueryAttributes with the URL-decoded "id" query value, pass the
 * item key on to LoadItemId.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Microsoft.Maui.Storage;
using System.ComponentModel.Design;
using System.Net.Mail;
using NORREVO.Common;

namespace NORREVO.App.PipelineMauiApp.ViewModels;

using System;
using NORREVO.App.PipelineMauiApp.Services;
using Microsoft.Maui.Controls;
using NORREVO.Entities;

public class EmployeeProfileViewModel : BaseViewModel, IQueryAttributable
{
    public const string ViewName = "ItemDetailPage";
    string firstName;
    string lastName;
    string address;
    string city;
    string province;
    string pC;
    string country;
    string pHomeNo;
    string pCellNo;
    string pEmail;
    string c1Name;
    string c1Relation;
    string c1PhoneNo;
    string c1PhoneNo2;
    string c2Name;
    string c2Relation;
    string c2PhoneNo;
    string c2PhoneNo2;
    string eMail;
    string workPhone;
    string workPhoneExt;
    string workCell;

    public string FirstName
    {
        get => firstName;
        set => SetProperty(ref firstName, value);
    }

    public string LastName
    {
        get => lastName;
        set => SetProperty(ref lastName, value);
    }

    public string Address
    {
        get => address;
        set => SetProperty(ref address, value);
    }
    public string City { get => city; set => SetProperty(ref city, value); }
    public string Province { get => province; set => SetProperty(ref province, value); }
    public string PC { get => pC; set => SetProperty(ref pC, value); }
    public string Country { get => country; set => SetProperty(ref country, value); }
    public string PHomeNo { get => pHomeNo; set => SetProperty(ref pHomeNo, value); }
    public string PCellNo { get => pCellNo; set => SetProperty(ref pCellNo, value); }
    public string PEmail { get => pEmail; set => SetProperty(ref pEmail, value); }
    public string C1Name { get => c1Name; set => SetProperty(ref c1Name, value); }
    public string C1Relation { get => c1Relation; set => SetProperty(ref c1Relation, value); }
    public string C1PhoneNo { get => c1PhoneNo; set => SetProperty(ref c1PhoneNo, value); }
    public string C1PhoneNo2 { get => c1PhoneNo2; set => SetProperty(ref c1PhoneNo2, value); }
    public string C2Name { get => c2Name; set => SetProperty(ref c2Name, value); }
    public string C2Relation { get => c2Relation; set => SetProperty(ref c2Relation, value); }
    public string C2PhoneNo { get => c2PhoneNo; set => SetProperty(ref c2PhoneNo, value); }
    public string C2PhoneNo2 { get => c2PhoneNo2; set => SetProperty(ref c2PhoneNo2, value); }
    public string EMail { get => eMail; set => SetProperty(ref eMail, value); }
    public string WorkPhone { get => workPhone; set => SetProperty(ref workPhone, value); }
    public string WorkPhoneExt { get => workPhoneExt; set => SetProperty(ref workPhoneExt, value); }
    public string WorkCell { get => workCell; set => SetProperty(ref workCell, value); }
    public Command SaveCommand { get; }

    private readonly INavigation _navigation;

    public async Task LoadItemId(string itemId)
    {
    }

    public override async Task InitializeAsync(object parameter)
    {
        // The as cast yields null when the parameter is not a string, so a non-string argument
        // reaches LoadItemId as null instead of throwing.
        await LoadItemId(parameter as string);
    }


    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        // The id is URL-decoded before it is used as the key. Reading query["id"] requires that
        // the navigation supplied an "id" entry.
        var itemId = System.Web.HttpUtility.UrlDecode(query["id"] as string);

        await LoadItemId(itemId);
    }

}

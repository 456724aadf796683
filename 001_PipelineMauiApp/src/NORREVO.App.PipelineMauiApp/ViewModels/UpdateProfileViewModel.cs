/*
 * Backs the profile edit form. OnAppearing fetches the profile returned by MyProfile and wraps it
 * in an EmployeeItem that the form binds to. The private checks validate the phone numbers and the
 * postal code, and requestUpdate copies the edited fields into an update entity and posts it.
 * Employee must be loaded before validateData or requestUpdate runs, since both read its
 * properties directly.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.ViewModels
{
    public class UpdateProfileViewModel : BaseViewModel, INotifyPropertyChanged
    {
        private EmployeeItem _employee;

        /// <summary>
        /// The setter raises a notification on every assignment, even of the same instance, so each
        /// load rebinds the whole form.
        /// </summary>
        public EmployeeItem Employee
        {
            get => _employee;
            set
            {
                _employee = value;
                OnPropertyChanged(nameof(Employee));
            }
        }
        public async void OnAppearing()
        {
            await LoadEmployeeData();
        }
        /// <summary>
        /// A null response leaves the previous Employee in place.
        /// </summary>
        private async Task LoadEmployeeData()
        {
            
            ServiceResponse<PipelineEmployeeEntity> response = await PipelineAppWebClient.Client.MyProfile();

            
            if (response != null)
            {

                Employee = new EmployeeItem(response.Data);
            }
            
        }
        
        /**
         * Validates form data for phone number and postal code
         * true for validity, false for invalid
         */ 
        private bool validPhones(string[] phoneNumbers)
        {
            
            string phonePattern = @"^\d{3}-\d{3}-\d{4}$"; // 000-000-0000
            Regex regexPhone = new Regex(phonePattern);
            
            // Blank entries pass. Any other entry must be three digits, three digits and four
            // digits joined by hyphens, so "306-555-1234" passes while "3065551234" or "(306)
            // 555-1234" fails. The loop returns false on the first bad number.
            foreach(string phoneNumber in phoneNumbers)
            {
                if(!string.IsNullOrWhiteSpace(phoneNumber) && !regexPhone.IsMatch(phoneNumber))
                {
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// A blank postal code passes. Otherwise it must be three uppercase letters or digits, a
        /// hyphen, then three more, so lowercase "s4h-4l9" fails, and so does a space in place of
        /// the hyphen.
        /// </summary>
        private bool validPostalCode(string postalCode)
        {
            
            Console.WriteLine("POSTAL CODE: ");
            Console.WriteLine(postalCode);
            if(!string.IsNullOrWhiteSpace(postalCode))
            {
                string postalCodePattern = @"^[A-Z0-9]{3}-[A-Z0-9]{3}$"; //Valid: S4H-4L9, 1A1-S3D, 3S3-3S3, A3S-223
                Regex regexPostalCode = new Regex(postalCodePattern);
                return regexPostalCode.IsMatch(postalCode);
            }
            return true;
        }

        /// <summary>
        /// Checks the six phone fields first, then the postal code, and stops at the first failure.
        /// Mask values that EmployeeItem already turned into empty strings count as blank here.
        /// </summary>
        private bool validateData()
        {
            if(!validPhones(new[] { Employee.HomePhone, Employee.CellPhone, Employee.C1Phone1, Employee.C1Phone2, Employee.C2Phone1, Employee.C2Phone2 }))
            {
                return false;

            }
            if(!validPostalCode(Employee.PostalCode))
            {
                return false;
                
            }
            return true;
        }
        
        /// <summary>
        /// Maps the form fields onto the update entity's own names, such as Email to PersonalEmail
        /// and each contact's second phone to PhoneNo2, then returns the response's Success flag.
        /// </summary>
        public async Task<bool> requestUpdate()
        {
            
            
            EmployeeInfoUpdateDataEntity entity = new EmployeeInfoUpdateDataEntity()
            {
                Address = Employee.Address,
                City = Employee.City,
                Province = Employee.Province,
                PostalCode = Employee.PostalCode,
                PersonalEmail = Employee.Email,
                HomePhone = Employee.HomePhone,
                HomeCell = Employee.CellPhone,
                C1Name = Employee.C1Name,
                C1Relation = Employee.C1Relation,
                C1PhoneNo = Employee.C1Phone1,
                C1PhoneNo2 = Employee.C1Phone2,
                C2Name = Employee.C2Name,
                C2Relation = Employee.C2Relation,
                C2PhoneNo = Employee.C2Phone1,
                C2PhoneNo2 = Employee.C2Phone2


            };



            ServiceResponse<bool> response = await PipelineAppWebClient.Client.UpdateProfile(entity);

            return response.Success;
        }
    }
}

/*
 * Builds a flat, display-ready copy of one employee profile entity. The constructor copies the
 * address, contact and two emergency-contact fields, passes several phone numbers through
 * getPhoneNumber, and derives initials from the legal first and last names. UpdateProfileViewModel
 * binds its form to these settable properties and copies them back into an update request, so this
 * property set is what that request can send.
 */
using System;
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Common;
using NORREVO.Entities;

namespace NORREVO.App.PipelineMauiApp.ViewModels
{
    public class EmployeeItem
    { 

        public string Initials { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string Province { get; set; }

        public string PostalCode { get; set; }
        public string Email { get; set; }
        public string HomePhone { get; set; }
        public string CellPhone { get; set; }
        public string C1Name { get; set; } 
        public string C1Relation { get; set; }

        public string C1Phone1 { get; set; }
        public string C1Phone2 { get; set; }
        public string C2Name { get; set; }
        public string C2Relation { get; set; }
        public string C2Phone1 { get; set; }
        public string C2Phone2 { get; set; }
        /// <summary>
        /// Only HomePhone and the four emergency-contact phones go through getPhoneNumber.
        /// CellPhone is copied as is, so a mask value there reaches the form unchanged.
        /// </summary>
        public EmployeeItem(PipelineEmployeeEntity entity)
        {
            Name = entity.Name;
            Initials = GetInitials(entity.LegalFirstName, entity.LegalLastName);
            Address = entity.HomeAddress;
            City = entity.HomeCity;
            Province = entity.HomeProv;
            PostalCode = entity.HomePostalCode;
            Email = entity.HomeEmail;
            HomePhone = getPhoneNumber(entity.HomePhone);
            CellPhone = entity.HomeCell;
            C1Name = entity.Emergency1ContactName;
            C1Relation = entity.Emergency1ContactRelation;
            C1Phone1 = getPhoneNumber(entity.Emergency1ContactPhone1);
            C1Phone2 = getPhoneNumber(entity.Emergency1ContactPhone2);
            C2Name = entity.Emergency2ContactName;
            C2Relation = entity.Emergency2ContactRelation;
            C2Phone1 = getPhoneNumber(entity.Emergency2ContactPhone1);
            C2Phone2 = getPhoneNumber(entity.Emergency2ContactPhone2);


        }

        /// <summary>
        /// Returns an empty string when IsNullOrEmptyOrWhitespace reports true or the value is
        /// exactly the mask text "###-###-####", and returns any other value unchanged.
        /// UpdateProfileViewModel's phone check accepts that empty result as a field that was not
        /// filled in.
        /// </summary>
        public string getPhoneNumber(string phn)
        {
            Console.WriteLine(phn);
            if(phn.IsNullOrEmptyOrWhitespace() || phn.Equals("###-###-####"))
            {
                return "";
            }
            
            
                return phn;
            
        }
        /// <summary>
        /// Takes the first character of each name and uppercases the pair, so "jane" and "doe" give
        /// "JD". A null name adds nothing through the null-conditional, which leaves a single
        /// initial.
        /// </summary>
        private string GetInitials(string firstName, string lastName)
        {
            
            return $"{firstName?.FirstOrDefault()}{lastName?.FirstOrDefault()}".ToUpper();
        }
    }
}

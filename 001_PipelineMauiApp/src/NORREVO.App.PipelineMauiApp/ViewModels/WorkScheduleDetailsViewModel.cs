/*
 * Shows one work schedule entry reached through Shell navigation. ApplyQueryAttributes reads the
 * schedule id from the query and loads that schedule plus all equipment stubs from their data
 * stores. It then fills the title, the current employee's name, notes, hotel info and dispatch
 * status, and three item lists. Employees and equipment are each ordered by OrderNo; EmpEqList
 * holds every employee followed by every piece of equipment, while EmpList and EqList hold each
 * kind alone. The current employee is found by comparing each scheduled EmpID with the employee
 * stored in GlobalData.PactInformation.
 */
using System;
using System.Collections.ObjectModel;
using NORREVO.App.PipelineMauiApp.DataStore;
using NORREVO.App.PipelineMauiApp.Models;
using NORREVO.App.PipelineMauiApp.Services;
using NORREVO.Entities;
using Microsoft.Maui.Controls;

namespace NORREVO.App.PipelineMauiApp.ViewModels
{
    class WorkScheduleDetailsViewModel : BaseViewModel, IQueryAttributable
    {
        
        private string notesForEmployee = string.Empty;
        public string NotesForEmployee
        {
            get => notesForEmployee;
            set => SetProperty(ref notesForEmployee, value);
        }
        private string hotelInfo = string.Empty;
        public string HotelInfo
        {
            get => hotelInfo;
            set => SetProperty(ref hotelInfo, value);
        }

        private string employeeStatusText = string.Empty;
        public string EmployeeStatusText
        {
            get => employeeStatusText;
            set => SetProperty(ref employeeStatusText, value);
        }

        private string employeeStatusIcon = string.Empty;
        public string EmployeeStatusIcon
        {
            get => employeeStatusIcon;
            set => SetProperty(ref employeeStatusIcon, value);
        }

        private string employeeStatusIconFamily = string.Empty;
        public string EmployeeStatusIconFamily
        {
            get => employeeStatusIconFamily;
            set => SetProperty(ref employeeStatusIconFamily, value);
        }

        private string employeeName = string.Empty;
        public string EmployeeName
        {
            get => employeeName;
            set => SetProperty(ref employeeName, value);
        }
        
        /// <summary>
        /// The three lists are created once and only ever cleared and refilled, so bindings to them
        /// never need to be reset.
        /// </summary>
        public ObservableCollection<TripleLineItem> EmpEqList { get; } = new ObservableCollection<TripleLineItem>();
        public ObservableCollection<TripleLineItem> EmpList { get; } = new ObservableCollection<TripleLineItem>();
        public ObservableCollection<TripleLineItem> EqList { get; } = new ObservableCollection<TripleLineItem>();

        private WorkSchedulerEntity workSchedule = new WorkSchedulerEntity();

        public WorkSchedulerEntity WorkSchedule
        {
            get => workSchedule;
            set => SetProperty(ref workSchedule, value);
        }
        public WorkScheduleDetailsViewModel()
        {
            Title = "Schedule Item";
                WorkSchedule = new WorkSchedulerEntity();



        }

       
        public void OnAppearing()
        {

        }
        public override async Task InitializeAsync(object parameter)
        {
        }

        /// <summary>
        /// Shell calls this with the navigation query. The id value is URL-decoded and split on
        /// commas, and only the first piece is used as the schedule key. Because the method is
        /// async void, its caller does not wait for the loads below.
        /// </summary>
        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {

            

            string[] info = System.Web.HttpUtility.UrlDecode(query["id"] as string).Split(",");
            // Split always returns at least one element, so this branch runs for any decoded
            // string. An empty string becomes an empty key.
            if (info.Count() > 0) 
            {


                WorkSchedule = await WorkSchedulerDataStore.GetItemAsync(info[0]);

                // The format gives the abbreviated weekday and month, the day without padding, a
                // two-digit year, and 12-hour time with the AM/PM designator.
                Title = WorkSchedule.ScheduledDateTime.ToString("ddd MMM d, yy h:mm tt");
                // The lists, notes and hotel info are reset before refilling, so opening a
                // different schedule does not mix in the previous one's items or text.
                EmpEqList.Clear();
                EmpList.Clear();
                EqList.Clear();
                NotesForEmployee = string.Empty;
                HotelInfo = string.Empty;

                // All equipment stubs are fetched once up front and searched in memory for each
                // scheduled unit, instead of being queried per unit.
                IEnumerable<EquipStubEntity> equipments = await EquipStubDataStore.GetItemsAsync(false);

                if (WorkSchedule.Resources.Employees != null && WorkSchedule.Resources.Employees.Count > 0)
                {
                    foreach (WorkScheduleEmployeeEntity e in WorkSchedule.Resources.Employees.OrderBy(x => x.OrderNo).ToList())
                    {

                        

                        // Only the entry whose EmpID equals the current user's EmployeeID sets the
                        // name, notes, hotel info and status. Notes and hotel info are trimmed,
                        // and a null value becomes empty.
                        if (e.EmpID == GlobalData.PactInformation.Employee!.EmployeeID)
                        {
                            EmployeeName = e.EmployeeName;
                            NotesForEmployee = e.Notes == null ? string.Empty : e.Notes.Trim();
                            HotelInfo = e.HotelInfo == null ? string.Empty : e.HotelInfo.Trim();

                            // Maps the notification status to a glyph in the MaterialIconsOutline
                            // font and a message whose wording differs from the enum names.
                            // ILLReturnYourCall and LeftVoicemail share one message. Any status
                            // not listed falls back to the enum's own name as its text, with the
                            // same glyph as the standing-by case.
                            if (e.NotificationStatus == WorkSchedulePersonalNotifications.ContactMeWhenOnTheWay)
                            {
                                EmployeeStatusIconFamily = "MaterialIconsOutline";
                                EmployeeStatusIcon = "\ue834";
                                EmployeeStatusText = "Good To Go - Dispatched & Notified";
                            }
                            else if (e.NotificationStatus == WorkSchedulePersonalNotifications.TriedToContactAndIsStandingBy)
                            {
                                EmployeeStatusIconFamily = "MaterialIconsOutline";
                                EmployeeStatusIcon = "\ue835";
                                EmployeeStatusText = "Dispatch Is Working On It";
                            }
                            else if (e.NotificationStatus == WorkSchedulePersonalNotifications.StartMyShiftAfterHotelCheckIn)
                            {
                                EmployeeStatusIconFamily = "MaterialIconsOutline";
                                EmployeeStatusIcon = "\uf18c";
                                EmployeeStatusText = "Notified, Waiting For Dispatch";
                            }
                            else if (e.NotificationStatus == WorkSchedulePersonalNotifications.RelaxMyShiftIsOver)
                            {
                                EmployeeStatusIconFamily = "MaterialIconsOutline";
                                EmployeeStatusIcon = "\uea78";
                                EmployeeStatusText = "Relax On Your Shift Break";
                            }
                            else if (e.NotificationStatus == WorkSchedulePersonalNotifications.ILLReturnYourCall || e.NotificationStatus == WorkSchedulePersonalNotifications.LeftVoicemail)
                            {
                                EmployeeStatusIconFamily = "MaterialIconsOutline";
                                EmployeeStatusIcon = "\ue158";
                                EmployeeStatusText = "Dispatch Left Message For You";
                                
                            }
                            else
                            {
                                EmployeeStatusIconFamily = "MaterialIconsOutline";
                                EmployeeStatusIcon = "\ue835";
                                EmployeeStatusText = e.NotificationStatus.ToString();
                            }
                        }

                        // Every employee, the current one included, gets the same row in both
                        // EmpEqList and EmpList. The second line of text comes from
                        // WorkSchedulerEmployeeTypesString for the employee's type.
                        EmpEqList.Add(new TripleLineItem { LeftTopText = e.EmployeeName, LeftMiddleText = WorkScheduleResources.WorkSchedulerEmployeeTypesString(e.EmpItemType), HasLeftIcon = true, IconFontFamily = "MaterialIconsOutline", Icon = "\ue7ff" });
                        EmpList.Add(new TripleLineItem { LeftTopText = e.EmployeeName, LeftMiddleText = WorkScheduleResources.WorkSchedulerEmployeeTypesString(e.EmpItemType), HasLeftIcon = true, IconFontFamily = "MaterialIconsOutline", Icon = "\ue7ff" });
                    }
                }

                if (WorkSchedule.Resources.Equipment != null && WorkSchedule.Resources.Equipment.Count > 0)
                {
                    foreach (WorkScheduleEquipmentEntity eq in WorkSchedule.Resources.Equipment.OrderBy(x => x.OrderNo).ToList())
                    {
                        
                        // Matches by EqID against the stubs loaded above, and the first match
                        // wins.
                        EquipStubEntity? equip = equipments.FirstOrDefault(x => x.EqID == eq.EqID);
                        if (equip != null)
                        {

                            // Attaches the stub to the schedule's equipment entry, so the loaded
                            // WorkSchedule object itself changes, not just the display rows.
                            eq.Equipment = equip;

                            // The checks run in order: tractor flag, trailer flag, then unit
                            // prefix P, HH and LW. A unit flagged as a tractor therefore gets the
                            // tractor glyph whatever its prefix, and any other unit gets an empty
                            // icon. These glyphs use the FaSharpLight font.
                            string icon = equip.isTractor ? "\uE2B5" : equip.isTrailer ? "\uE041" : equip.UnitPrefix == "P" ? "\uf63c" : equip.UnitPrefix == "HH" ? "\ue414" : equip.UnitPrefix == "LW" ? "\uf47A" : string.Empty;
                            EmpEqList.Add(new TripleLineItem { LeftTopText = equip.DispatchUnitWithDescription, LeftMiddleText = string.Empty, Icon = icon, IconFontFamily = "FaSharpLight" });
                            EqList.Add(new TripleLineItem { LeftTopText = equip.DispatchUnitWithDescription, LeftMiddleText = string.Empty, Icon = icon, IconFontFamily = "FaSharpLight" });
                        }
                        else
                        {
                            // A scheduled unit with no matching stub still gets a row, showing its
                            // UnitDisplay text with no icon.
                            EmpEqList.Add(new TripleLineItem { LeftTopText = eq.UnitDisplay, LeftMiddleText = string.Empty, Icon = string.Empty });
                            EqList.Add(new TripleLineItem { LeftTopText = eq.UnitDisplay, LeftMiddleText = string.Empty, Icon = string.Empty });
                        }
                    }
                }

            }

            await ExecuteLoadCommand();

        }



        private async Task ExecuteLoadCommand()
        {
            IsBusy = true;

            try
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
    }

}

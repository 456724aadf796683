/*
 * Static geographic helpers: inclusive range checks for latitude and longitude, a great-circle
 * distance in kilometres, and hard-coded lists of the 13 Canadian provinces and territories and
 * the 50 US states. Each list accessor fills its own static cache on first call and returns that
 * same List instance afterwards. The combined list loads provinces first and states second, so it
 * holds the 13 Canadian rows followed by the 50 US rows. The three caches are filled
 * independently, so the same place appears as separate objects in the combined list and in the
 * single-country list.
 */
using System;
using System.Collections.Generic;

namespace NORREVO.Common
{
    public class GeoData
    {
        /// <summary>
        /// One row of the lookup lists. The loaders set ProvinceStateName, Country and CountryISO,
        /// and set ProvStateISO to an empty string for every row.
        /// </summary>
        public class ProvinceState
        {
            public string ProvinceStateName { get; set; }

            public string ProvStateISO { get; set; }

            public string Country { get; set; }

            /// <summary>
            /// Two-letter country code: "CA" for every province row and "US" for every state row.
            /// </summary>
            public string CountryISO { get; set; }
        }

        //===============================================================
        public static bool IsLatitudeValid(double input)
        {
            // Inclusive bounds: -90 and 90 are valid, 90.0001 is not. NaN fails both comparisons
            // and so is reported invalid.
            if (input >= -90 && input <= 90)
            {
                return true;
            }

            return false;
        }
        //===============================================================
        public static bool IsLongitudeValid(double input)
        {
            // Inclusive bounds, so both -180 and 180 pass even though they describe the same
            // meridian. NaN is reported invalid.
            if (input >= -180 && input <= 180)
            {
                return true;
            }

            return false;
        }

        //===============================================================
        private static List<ProvinceState> ProvinceStateList_list;

        /// <summary>
        /// Loading depends on the row count, not on null: the list is created on first use and
        /// loaded whenever it has no rows. A caller that clears the returned list therefore
        /// triggers a full reload on the next call. Because the cached instance itself is returned,
        /// any rows a caller adds or removes are seen by every later caller.
        /// </summary>
        public static List<ProvinceState> ProvinceStateList()
        { 
            if (ProvinceStateList_list == null)
            {
                ProvinceStateList_list = new List<ProvinceState>();
            }

            if (ProvinceStateList_list.Count > 0)
            {
                return ProvinceStateList_list;
            }

            // Order matters for index-based consumers: provinces take indexes 0–12 and states take
            // 13–62.
            LoadProvinces(ref ProvinceStateList_list);
            LoadStates(ref ProvinceStateList_list);

            return ProvinceStateList_list;
        }

        //===============================================================
        private static List<ProvinceState> ProviceList_list;

        /// <summary>
        /// Same caching pattern as ProvinceStateList, holding only the 13 Canadian rows in its own
        /// list.
        /// </summary>
        public static List<ProvinceState> ProviceList()
        {
            if (ProviceList_list == null)
            {
                ProviceList_list = new List<ProvinceState>();
            }

            if (ProviceList_list.Count > 0)
            {
                return ProviceList_list;
            }

            LoadProvinces(ref ProviceList_list);

            return ProviceList_list;
        }

        //===============================================================
        private static List<ProvinceState> StateList_list;

        /// <summary>
        /// Same caching pattern, holding only the 50 US rows in its own list.
        /// </summary>
        public static List<ProvinceState> StateList()
        {
            if (StateList_list == null)
            {
                StateList_list = new List<ProvinceState>();
            }

            if (StateList_list.Count > 0)
            {
                return StateList_list;
            }

            LoadStates(ref StateList_list);
            
            return StateList_list;
        }


        //===============================================================
        private static void LoadProvinces(ref List<ProvinceState> input)
        {
            // Rows are appended to the list passed in, in alphabetical order, without clearing it
            // first, so two calls on the same list would give every row twice. The accessors call
            // this only when their list is empty.
            input.Add(new ProvinceState() { ProvinceStateName = "Alberta", ProvStateISO = "", Country = "Canada", CountryISO = "CA" });
            input.Add(new ProvinceState() { ProvinceStateName = "British Columbia", ProvStateISO = "", Country = "Canada", CountryISO = "CA" });
            input.Add(new ProvinceState() { ProvinceStateName = "Manitoba", ProvStateISO = "", Country = "Canada", CountryISO = "CA" });
            input.Add(new ProvinceState() { ProvinceStateName = "New Brunswick", ProvStateISO = "", Country = "Canada", CountryISO = "CA" });
            input.Add(new ProvinceState() { ProvinceStateName = "Newfoundland", ProvStateISO = "", Country = "Canada", CountryISO = "CA" });
            input.Add(new ProvinceState() { ProvinceStateName = "Northwest Territories", ProvStateISO = "", Country = "Canada", CountryISO = "CA" });
            input.Add(new ProvinceState() { ProvinceStateName = "Nova Scotia", ProvStateISO = "", Country = "Canada", CountryISO = "CA" });
            input.Add(new ProvinceState() { ProvinceStateName = "Nunavut", ProvStateISO = "", Country = "Canada", CountryISO = "CA" });
            input.Add(new ProvinceState() { ProvinceStateName = "Ontario", ProvStateISO = "", Country = "Canada", CountryISO = "CA" });
            input.Add(new ProvinceState() { ProvinceStateName = "Prince Edward Island", ProvStateISO = "", Country = "Canada", CountryISO = "CA" });
            input.Add(new ProvinceState() { ProvinceStateName = "Quebec", ProvStateISO = "", Country = "Canada", CountryISO = "CA" });
            input.Add(new ProvinceState() { ProvinceStateName = "Saskatchewan", ProvStateISO = "", Country = "Canada", CountryISO = "CA" });
            input.Add(new ProvinceState() { ProvinceStateName = "Yukon", ProvStateISO = "", Country = "Canada", CountryISO = "CA" });
        }

        //===============================================================
        private static void LoadStates(ref List<ProvinceState> input)
        {
            // Appends the 50 states in alphabetical order, each with Country "United States" and
            // CountryISO "US"; only states are listed.
            input.Add(new ProvinceState() { ProvinceStateName = "Alabama", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Alaska", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Arizona", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Arkansas", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "California", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Colorado", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Connecticut", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Delaware", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Florida", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Georgia", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Hawaii", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Idaho", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Illinois", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Indiana", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Iowa", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Kansas", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Kentucky", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Louisiana", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Maine", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Maryland", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Massachusetts", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Michigan", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Minnesota", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Mississippi", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Missouri", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Montana", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Nebraska", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Nevada", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "New Hampshire", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "New Jersey", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "New Mexico", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "New York", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "North Carolina", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "North Dakota", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Ohio", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Oklahoma", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Oregon", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Pennsylvania", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Rhode Island", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "South Carolina", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "South Dakota", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Tennessee", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Texas", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Utah", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Vermont", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Virginia", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Washington", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "West Virginia", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Wisconsin", ProvStateISO = "", Country = "United States", CountryISO = "US" });
            input.Add(new ProvinceState() { ProvinceStateName = "Wyoming", ProvStateISO = "", Country = "United States", CountryISO = "US" });
        }

        //===============================================================
        public static double CalculateDistanceKm(double lat1, double lon1, double lat2, double lon2)
        {
            // Haversine formula on a sphere of radius 6371 km, the mean Earth radius. Inputs are
            // in degrees and are not range-checked here; IsLatitudeValid and IsLongitudeValid
            // exist for that.
            double dLat1InRad = DegreesToRadians(lat1);
            double dLat2InRad = DegreesToRadians(lat2);
            // The latitude and longitude differences feed the half-angle sine terms; the absolute
            // latitudes were converted above for the cosine terms.
            double dLatitude = DegreesToRadians(lat2 - lat1);
            double dLongitude = DegreesToRadians(lon2 - lon1);
            // a is the squared half-chord between the points and lies between 0 and 1. Identical
            // points give a = 0 and therefore a distance of 0.
            double a = Math.Sin(dLatitude / 2) * Math.Sin(dLatitude / 2) + Math.Cos(dLat1InRad) * Math.Cos(dLat2InRad) * Math.Sin(dLongitude / 2) * Math.Sin(dLongitude / 2);
            // c is the central angle in radians. Worked example from (0,0) to (1,0): dLatitude =
            // 0.0174533, a = sin²(0.0087266) ≈ 7.615e-5, c ≈ 0.0174533, distance ≈ 6371 ×
            // 0.0174533 ≈ 111.19 km. Antipodal points give a = 1, c = π, about 20015 km.
            double c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            double distanceKm = 6371 * c;
            return distanceKm;
        }

        //===============================================================
        private static double DegreesToRadians(double degrees)
        {
            // π/180 ≈ 0.0174533 radians per degree; for example 180 degrees becomes π.
            const double degToRadFactor = Math.PI / 180;
            return degrees * degToRadFactor;
        }

    }
}

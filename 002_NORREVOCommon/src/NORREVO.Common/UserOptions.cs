/*
 * Base options record with an identifying key, a display name and constant option identifiers.
 * ResetToDefaults does nothing here, so derived option types override it to restore their values.
 */
using System;

namespace NORREVO.Common
{
    public class UserOptions
    {
        public const string DefaultOwnerId = "8a7d1e5d-ebf1-4fb1-ba05-542609106047";

        public const string GeneralOptionsId = "NORREVO.Options.General";

        public const string FavoriteDocumentsId = "NORREVO.Options.FavoritePipelineDocs";

        public Guid UserOptionKey { get; set; }
        
        public string DisplayName { get; set; }

        public virtual void ResetToDefaults()
        {
            // No-op
        }
    }
}

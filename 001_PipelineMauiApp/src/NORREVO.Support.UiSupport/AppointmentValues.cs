/*
 * Integer constants for appointment type and status, each 0.
 */
namespace NORREVO.Support.UiSupport
{
    public static class AppointmentType
    {
        public const int Normal = 0;
    }

    public static class AppointmentStatus
    {
        public const int Free = 0;
    }
}

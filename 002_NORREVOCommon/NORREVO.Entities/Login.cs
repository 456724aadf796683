/*
 * Request and response shapes for signing in, refreshing a token pair and handling two-factor
 * codes; they carry data only, and the refresh model holds the same two token strings that a login
 * response returns.
 */
namespace NORREVO.Entities
{
    public class PipelineLoginModel
    {
        public string UserId { get; set; }
        public string Pwd { get; set; }
        public string ApplicationName { get; set; }
        public string OSVersion { get; set; }
        public string ApplicationVersion { get; set; }
        public string ExtendedLoginInfo { get; set; }
    }

    public class PipelineLoginResponse
    {
        public string AuthToken { get; set; }
        public string RefreshToken { get; set; }
    }

    public class TokenRefreshModel
    {
        public string AuthToken { get; set; }
        public string RefreshToken { get; set; }
    }

    public class TwoFactorEntity
    {
        public int NewCorpID { get; set; }
        public string DeviceID { get; set; }
        public string GeneratedCode { get; set; }
        public string OtherText { get; set; }
    }
}

/*
 * Result wrapper with separate data and transport outcomes, both true by default. Success needs
 * both, and the unserialized Message shows the transport message when transport failed, otherwise
 * the data message.
 */
using System.Text.Json.Serialization;

namespace NORREVO.Entities
{
    public class ServiceResponse<T>
    {
        public T Data { get; set; }
        public bool DataSuccess { get; set; } = true;
        public string DataMessage { get; set; }
        public bool TransportSuccess { get; set; } = true;
        public string TransportMessage { get; set; }

        [JsonIgnore]
        public bool Success => DataSuccess && TransportSuccess;

        [JsonIgnore]
        public string Message => TransportSuccess ? DataMessage : TransportMessage;
    }
}

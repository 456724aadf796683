// Stand-in for the Pipeline server's company calls: messages and questions, documents, postings, locations, doors,
// equipment repair requests and retorques, fuel receipts, meter readings, radius records and pipe-mill production.
using System.Globalization;
using System.Text.RegularExpressions;
using NORREVO.Common;
using NORREVO.Entities;

namespace PipelineServer
{
    public static partial class PipelineServerApp
    {
        static void MapCompany(RouteGroupBuilder api, Store s)
        {
            api.MapGet("Messages", (HttpContext c) => Ok(MyMessages(s, Me(c)).OrderByDescending(m => m.SentOn).ToList()));
            api.MapGet("ViewMessage", (HttpContext c, int id) =>
            {
                var message = MyMessages(s, Me(c)).FirstOrDefault(m => m.PipelineMessageKey == id);
                if (message == null)
                {
                    return Fail<PipelineMessageEntity>("Message not found.");
                }
                message.IsRead = true;
                return Ok(message);
            });
            api.MapGet("OverdueForceMessageCount", (HttpContext c) =>
                Ok(MyMessages(s, Me(c)).Count(m => m.ForceResponse && !m.IsRespondedTo && m.RequireResponseBy < DateTime.Now)));
            api.MapGet("Questions", (int responseDefinitionKey) => Ok(s.Data.Questions.Where(q => q.DefinitionKey == responseDefinitionKey).OrderBy(q => q.Key)
                .Select(q => new PipelineResponseQuestionStub { PipelineResponseQuestionKey = q.Key }).ToList()));
            api.MapGet("ViewQuestion", (int id) =>
            {
                var question = s.Data.Questions.FirstOrDefault(q => q.Key == id);
                return question == null ? Fail<QuestionOptionsEntity>("Question not found.") : Ok<QuestionOptionsEntity>(question);
            });
            api.MapGet("AnswerQuestion", (HttpContext c, int messageKey, int questionKey, string answer) =>
            {
                var message = MyMessages(s, Me(c)).FirstOrDefault(m => m.PipelineMessageKey == messageKey);
                var question = s.Data.Questions.FirstOrDefault(q => q.Key == questionKey && q.DefinitionKey == message?.ResponseDefinitionKey);
                var text = (answer ?? "").Trim();
                string problem = message == null || question == null ? "This question does not belong to the message."
                    : text.Length == 0 ? "An answer is required."
                    : question.QuestionType == QuestionTypeEnum.MultiLine && text.Length < 3 ? "Please write a longer answer."
                    : question.Choices.Count > 0 && !question.Choices.Any(x => x.ChoiceId == text) ? "Please pick one of the choices."
                    : question.MustCompleteCorrectly && !string.Equals(text, question.CorrectAnswer?.Trim(), StringComparison.OrdinalIgnoreCase) ? question.ExplanationTextForIncorrect
                    : null;
                if (problem != null)
                {
                    return Ok(new QuestionResult { ContinueNextQuestion = false, ErrorDisplay = problem });
                }
                s.Data.Answers.RemoveAll(a => a.MessageKey == messageKey && a.QuestionKey == questionKey && a.EmpID == Me(c).EmployeeID);
                s.Data.Answers.Add(new Answer { MessageKey = messageKey, QuestionKey = questionKey, EmpID = Me(c).EmployeeID, Text = text, Date = DateTime.Now });
                return Ok(new QuestionResult { ContinueNextQuestion = true, ErrorDisplay = "" });
            });
            api.MapGet("FinishedQuestions", (HttpContext c, int messageKey) =>
            {
                var message = MyMessages(s, Me(c)).FirstOrDefault(m => m.PipelineMessageKey == messageKey);
                var open = s.Data.Questions.Where(q => q.DefinitionKey == message?.ResponseDefinitionKey)
                    .Count(q => !s.Data.Answers.Any(a => a.MessageKey == messageKey && a.QuestionKey == q.Key && a.EmpID == Me(c).EmployeeID));
                if (message == null || open > 0)
                {
                    return Fail(message == null ? "Message not found." : $"{open} question(s) still need an answer.", false);
                }
                (message.IsRespondedTo, message.IsRead, message.ResponseDate) = (true, true, DateTime.Now);
                return Ok(true);
            });
            api.MapGet("MessageDocumentWithID", (HttpContext c, int id) =>
                FileOf(s.Data.Documents.FirstOrDefault(d => d.PipeLineDocKey == MyMessages(s, Me(c)).FirstOrDefault(m => m.PipelineMessageKey == id)?.DocumentKey)));

            api.MapGet("JobListing", () => Ok(s.Data.Postings.OrderByDescending(p => p.DatePosted).ToList()));
            api.MapGet("DocumentBrowse", () => Ok(s.Data.Documents.Cast<PipelineDocumentEntity>().OrderBy(d => d.Title).ToList()));
            api.MapGet("DocumentWithID", (int docId) => FileOf(s.Data.Documents.FirstOrDefault(d => d.PipeLineDocKey == docId)));
            api.MapGet("AllLocations", () => Ok(s.Data.Locations.OrderBy(l => l.BaseName).ToList()));
            api.MapGet("DoorAccessList", (HttpContext c) => Ok(MyDoors(s, Me(c)).Cast<DoorAccessCapabilitiesEntity>().ToList()));
            api.MapPost("OpenDoor", (HttpContext c, DoorAccessRequestContainer m) =>
            {
                var door = MyDoors(s, Me(c)).FirstOrDefault(d => d.CapabilityID == m?.Capability?.CapabilityID);
                var answer = door == null ? "Denied: you have no access to this door."
                    : door.AllowRemoteAccess ? "Approved (remote access)."
                    : door.Latitude == null || door.Longitude == null ? "Door does not have a latitude or longitude"
                    : GeoData.CalculateDistanceKm(m.Latitude, m.Longitude, door.Latitude.Value, door.Longitude.Value) <= 0.5 ? "Approved."
                    : "Too far from the door.";
                Console.WriteLine($"[PipelineServer] Door request by {Me(c).UserName} for {door?.DoorDescription ?? m?.Capability?.CapabilityID}: {answer}");
                return Ok(answer);
            });

            api.MapGet("ActiveEquipment", () => Ok(s.Data.Equipment.Where(e => e.Active).Select(Stub).ToList()));
            api.MapGet("EquipmentCategories", () => Ok(s.Data.EquipmentCategories.Where(cat => s.Data.Equipment.Any(e => e.Active && e.CategoryKey == cat.EquipCategoryKey)).ToList()));
            api.MapGet("EquipmentInCategory", (int categoryKey) => Ok(s.Data.Equipment.Where(e => e.Active && e.CategoryKey == categoryKey).Select(Stub).ToList()));
            api.MapPost("SubmitErr", (HttpContext c, EquipmentRepairRequestsEntity m) =>
            {
                var eq = s.Data.Equipment.FirstOrDefault(e => e.EqID == m?.EqID || (string.IsNullOrEmpty(m?.EqID) && e.UnitNo == m?.UnitNo));
                if (eq == null || string.IsNullOrWhiteSpace(m.RequestNote) || m.Odometer < 0 || m.HourMeter < 0)
                {
                    return Fail(eq == null ? "Unknown unit." : string.IsNullOrWhiteSpace(m.RequestNote) ? "Describe the problem in the notes." : "Meter readings can't be negative.", false);
                }
                (m.EqID, m.UnitNo, m.EmpID, m.Status, m.CreatedDate) = (eq.EqID, eq.UnitNo, Me(c).EmployeeID, "Submitted", DateTime.Now);
                m.EquipmentRepairRequestKey = m.EquipmentRepairRequestKey == Guid.Empty ? Guid.NewGuid() : m.EquipmentRepairRequestKey;
                s.Data.RepairRequests.RemoveAll(r => r.EquipmentRepairRequestKey == m.EquipmentRepairRequestKey);
                s.Data.RepairRequests.Add(m);
                return Ok(true);
            });
            api.MapPost("UploadErrImageAsync", async (HttpContext c) =>
            {
                var upload = await ReadUpload(c, "ErrImage");
                if (upload == null || !s.Data.RepairRequests.Any(r => r.EquipmentRepairRequestKey.ToString() == upload.Key && r.EmpID == Me(c).EmployeeID))
                {
                    return Fail("No repair request of yours has that key.", false);
                }
                s.Uploads.Add(upload);
                return Ok(true);
            });
            api.MapGet("MyErrList", (HttpContext c) => Ok(s.Data.RepairRequests.Where(r => r.EmpID == Me(c).EmployeeID).OrderByDescending(r => r.CreatedDate).ToList()));
            api.MapGet("ViewUnitErr", (string unitNo) => Ok(s.Data.RepairRequests.Where(r => string.Equals(r.UnitNo, unitNo, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(r => r.CreatedDate).ToList()));
            api.MapGet("ActiveTireRetorques", () => Ok(s.Data.Retorques.Where(r => !r.Completed).OrderBy(r => r.DueDate).Select(r =>
            {
                var eq = s.Data.Equipment.FirstOrDefault(e => e.EqID == r.EqID);
                return new TireRetorqueWithEqUnitEntity { TireRetorqueKey = r.TireRetorqueKey, CompletedOdometer = r.CompletedOdometer, DisplayText = $"{eq?.UnitNo} - {eq?.Description}: retorque due {r.DueDate:MMM d}" };
            }).ToList()));
            api.MapPost("SubmitTireRetorque", (TireRetorqueEntity m) =>
            {
                var retorque = s.Data.Retorques.FirstOrDefault(r => r.TireRetorqueKey == m?.TireRetorqueKey && !r.Completed);
                if (retorque == null || m.CompletedOdometer <= 0)
                {
                    return Fail(retorque == null ? "That retorque is not open." : "Enter the unit's odometer.", false);
                }
                (retorque.CompletedOdometer, retorque.Completed) = (m.CompletedOdometer, true);
                return Ok(true);
            });

            api.MapGet("MyFuelTransactions", (HttpContext c) => Ok(s.Data.FuelTransactions.Where(f => f.EmpID == Me(c).EmployeeID && !f.IsDeleted).ToList()));
            api.MapPost("SaveFuelTransaction", (HttpContext c, FuelTransactionEntity m) =>
            {
                var old = s.Data.FuelTransactions.FirstOrDefault(f => f.EmpTripFuelTransactionKey == m.EmpTripFuelTransactionKey && f.EmpID == Me(c).EmployeeID);
                if (m.IsDeleted)
                {
                    if (old == null)
                    {
                        return Fail<FuelTransactionEntity>("Receipt not found.");
                    }
                    old.IsDeleted = true;
                    return Ok(old);
                }
                var known = (string id) => s.Data.Equipment.Any(e => e.EqID == id) || (id ?? "").StartsWith("Non NORREVO");
                var problem = m.ReceiptDate == null || m.ReceiptDate > DateTime.Now.AddDays(1) || m.ReceiptDate < DateTime.Now.AddMonths(-6) ? "The receipt date must be within the last 6 months."
                    : m.FuelAmount <= 0 ? "Enter the fuel amount."
                    : !known(m.EquipmentId) ? "Unknown equipment unit."
                    : m.TransactionType == 1 && !known(m.TransferToEqID) ? "Unknown unit to transfer to."
                    : null;
                if (problem != null)
                {
                    return Fail<FuelTransactionEntity>(problem);
                }
                if (old != null)
                {
                    s.Data.FuelTransactions.Remove(old);
                }
                m.EmpTripFuelTransactionKey = m.EmpTripFuelTransactionKey == Guid.Empty ? Guid.NewGuid() : m.EmpTripFuelTransactionKey;
                (m.EmpID, m.EmployeeDisplayName, m.IsNew) = (Me(c).EmployeeID, Me(c).DisplayName, false);
                m.CreatedDate = old?.CreatedDate ?? DateTime.Now;
                m.ReceiptAttached |= old?.ReceiptAttached == true;
                s.Data.FuelTransactions.Add(m);
                return Ok(m);
            });
            api.MapPost("UploadFuelReceiptAsync", async (HttpContext c) =>
            {
                var upload = await ReadUpload(c, "FuelReceipt");
                var transaction = s.Data.FuelTransactions.FirstOrDefault(f => f.EmpTripFuelTransactionKey.ToString() == upload?.Key && f.EmpID == Me(c).EmployeeID);
                if (transaction == null)
                {
                    return Fail("No receipt of yours has that key.", false);
                }
                s.Uploads.Add(upload);
                transaction.ReceiptAttached = true;
                return Ok(true);
            });
            api.MapPost("UploadFuelReceiptPictureAsync", async (HttpContext c) =>
            {
                var upload = await ReadUpload(c, "FuelReceiptScan");
                if (upload == null || upload.Bytes.Length == 0)
                {
                    return Fail<FuelTransactionAIEntity>("No picture was received.");
                }
                s.Uploads.Add(upload);
                return Ok(new FuelTransactionAIEntity { FuelTransactionEntity = ReadReceipt(s, Me(c), upload) });
            });
            api.MapGet("MyMeterReadings", (HttpContext c) => Ok(s.Data.MeterReadings.Where(r => r.EmpID == Me(c).EmployeeID && !r.IsDeleted).OrderByDescending(r => r.CreatedDate).ToList()));
            api.MapPost("SaveMeterReading", (HttpContext c, EquipMeterReadingEntity m) =>
            {
                var old = s.Data.MeterReadings.FirstOrDefault(r => r.EquipMeterReadingKey == m.EquipMeterReadingKey && r.EmpID == Me(c).EmployeeID);
                if (m.IsDeleted)
                {
                    if (old == null)
                    {
                        return Fail("Reading not found.", false);
                    }
                    old.IsDeleted = true;
                    return Ok(true);
                }
                var eq = s.Data.Equipment.FirstOrDefault(e => e.EqID == m.EqID);
                var last = s.Data.MeterReadings.Where(r => r.EqID == m.EqID && !r.IsDeleted && r != old).OrderByDescending(r => r.CreatedDate).FirstOrDefault();
                var problem = eq == null ? "Unknown equipment unit."
                    : m.Odometer <= 0 && m.Hourmeter <= 0 ? "Enter the odometer or the hour meter."
                    : last != null && m.Odometer > 0 && m.Odometer < last.Odometer ? $"The odometer is below the last reading ({last.Odometer:0})."
                    : last != null && m.Hourmeter > 0 && m.Hourmeter < last.Hourmeter ? $"The hour meter is below the last reading ({last.Hourmeter:0.0})."
                    : null;
                if (problem != null)
                {
                    return Fail(problem, false);
                }
                if (old != null)
                {
                    s.Data.MeterReadings.Remove(old);
                }
                m.EquipMeterReadingKey = m.EquipMeterReadingKey == Guid.Empty ? Guid.NewGuid() : m.EquipMeterReadingKey;
                (m.EmpID, m.EquipmentDescription, m.CreatedDate) = (Me(c).EmployeeID, $"{eq.UnitNo} - {eq.Description}", old?.CreatedDate ?? DateTime.Now);
                s.Data.MeterReadings.Add(m);
                return Ok(true);
            });
            api.MapGet("RadiusRecordList", (HttpContext c) =>
            {
                var emp = Me(c);
                var mine = s.Data.RadiusRecords.Where(r => r.EmpID == emp.EmployeeID).ToList();
                var cycle = mine.OrderByDescending(r => r.GetRecordDate()).FirstOrDefault()?.ElectedCycle ?? 1;
                var records = mine.Cast<RadiusRecordEntity>().ToList();
                for (var date = DateTime.Today.AddDays(-6); date <= DateTime.Today; date = date.AddDays(1))
                {
                    if (!mine.Any(r => r.GetRecordDate().Date == date))
                    {
                        records.Add(new RadiusRecordEntity { RecordDate = date.ToString("yyyy-MM-dd"), DriverName = emp.DisplayName, ElectedCycle = cycle, Remarks = "" });
                    }
                }
                foreach (var record in records)
                {
                    var minutes = record.TimeRecords.Sum(t => (Parse(t.EndTime) - Parse(t.StartTime)).TotalMinutes);
                    record.Progress = record.TimeRecords.Count == 0 ? RadiusRecordProgressEnum.NoEntry : minutes >= 24 * 60 ? RadiusRecordProgressEnum.Complete : RadiusRecordProgressEnum.InProgress;
                }
                return Ok(records.OrderByDescending(r => r.GetRecordDate()).ToList());
            });
            api.MapPost("SaveRadiusRecord", (HttpContext c, RadiusRecord m) =>
            {
                var date = m.GetRecordDate().Date;
                var times = m.TimeRecords.Select(t => (Start: Parse(t.StartTime), End: Parse(t.EndTime))).OrderBy(t => t.Start).ToList();
                var problem = date == DateTime.MinValue || date > DateTime.Today ? "The record date is not valid."
                    : m.ElectedCycle != 1 && m.ElectedCycle != 2 ? "Elect cycle 1 or cycle 2."
                    : times.Any(t => t.Start == DateTime.MinValue || t.End <= t.Start) ? "Each time record must end after it starts."
                    : times.Zip(times.Skip(1)).Any(p => p.Second.Start < p.First.End) ? "Time records may not overlap."
                    : null;
                if (problem != null)
                {
                    return Fail(problem, false);
                }
                s.Data.RadiusRecords.RemoveAll(r => r.EmpID == Me(c).EmployeeID && r.GetRecordDate().Date == date);
                (m.EmpID, m.RecordDate, m.DriverName) = (Me(c).EmployeeID, date.ToString("yyyy-MM-dd"), string.IsNullOrWhiteSpace(m.DriverName) ? Me(c).DisplayName : m.DriverName);
                s.Data.RadiusRecords.Add(m);
                return Ok(true);
            });
            api.MapGet("PLCProductionOutput", (DateTime startDate, DateTime endDate) =>
                Ok(s.Data.Production.Where(p => p.DateTimeStart >= startDate && p.DateTimeStart < endDate).OrderBy(p => p.DateTimeStart).ToList()));
        }

        static IEnumerable<PipelineMessageEntity> MyMessages(Store s, Employee emp) => s.Data.Messages.Where(m => m.EmpID == emp.EmployeeID).Select(m =>
        {
            m.DocumentTitle = s.Data.Documents.FirstOrDefault(d => d.PipeLineDocKey == m.DocumentKey)?.Title ?? "";
            (m.Body, m.URL, m.URLLink) = (m.Body ?? "", m.URL ?? "", m.URLLink ?? "");
            return m;
        });

        static IEnumerable<Door> MyDoors(Store s, Employee emp) => s.Data.Doors.Where(d => emp.Capabilities.DoorAccess && emp.Doors.Contains(d.CapabilityID));

        static IResult FileOf(Document doc) => doc == null ? Results.NotFound()
            : Results.File(doc.Bytes, doc.FileName.EndsWith(".pdf") ? "application/pdf" : "text/plain", doc.FileName);

        static EquipStubEntity Stub(Equipment e) => new EquipStubEntity
        {
            EqID = e.EqID, NORREVOUnitNo = e.UnitNo, DispatchUnitWithDescription = $"{e.UnitNo} - {e.Description}", PipelineUnitWithDescription = $"{e.UnitNo} - {e.Description}",
            Active = e.Active, HasOdometer = e.HasOdometer, HasHourMeter = e.HasHourMeter, CanTransferFuelFrom = e.CanTransferFuelFrom, isTractor = e.IsTractor, isTrailer = e.IsTrailer
        };

        static DateTime Parse(string time) =>
            DateTime.TryParseExact(time, "MM/dd/yyyy HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out var value) ? value : DateTime.MinValue;

        static async Task<Upload> ReadUpload(HttpContext c, string kind)
        {
            if (!c.Request.HasFormContentType)
            {
                return null;
            }
            var form = await c.Request.ReadFormAsync();
            var file = form.Files["uploadedFile"];
            if (file == null)
            {
                return null;
            }
            using var buffer = new MemoryStream();
            await file.CopyToAsync(buffer);
            Console.WriteLine($"[PipelineServer] {kind} upload {file.FileName} ({buffer.Length} bytes) for {form["id"]}");
            return new Upload { Kind = kind, Key = form["id"], FileName = file.FileName, EmpID = Me(c).EmployeeID, Bytes = buffer.ToArray() };
        }

        // "Reads" a receipt picture: any text it carries (e.g. a PNG text chunk or a plain-text photo) is searched for the litres, total, date, provider and unit.
        static FuelTransactionEntity ReadReceipt(Store s, Employee emp, Upload upload)
        {
            var text = System.Text.Encoding.Latin1.GetString(upload.Bytes);
            double? Number(string pattern)
            {
                var match = Regex.Match(text, pattern, RegexOptions.IgnoreCase);
                return match.Success ? double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) : null;
            }
            var date = Regex.Match(text, @"\b(\d{4}-\d{2}-\d{2})\b");
            var unit = s.Data.Equipment.FirstOrDefault(e => Regex.IsMatch(text, $@"\b{Regex.Escape(e.UnitNo)}\b", RegexOptions.IgnoreCase));
            return new FuelTransactionEntity
            {
                EmpTripFuelTransactionKey = Guid.TryParse(upload.Key, out var key) ? key : Guid.NewGuid(),
                EmpID = emp.EmployeeID, EmployeeDisplayName = emp.DisplayName,
                ReceiptDate = date.Success && DateTime.TryParse(date.Groups[1].Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var when) ? when : DateTime.Today,
                Provider = FuelTransactionEntity.ProviderChoices().FirstOrDefault(p => text.Contains(p, StringComparison.OrdinalIgnoreCase)) ?? "",
                FuelAmount = Number(@"(?:litres|liters|volume|qty)\s*[:=]?\s*(\d+(?:\.\d+)?)") ?? 0,
                TotalCost = Number(@"total\s*[:=]?\s*\$?\s*(\d+(?:\.\d+)?)") ?? 0,
                EquipmentId = unit?.EqID ?? "", EquipmentUnitNo = unit?.UnitNo ?? "",
                EntryType = FuelTransactionEntryType.Mobile, ReceiptAttached = true, IsNew = true, CreatedDate = DateTime.Now
            };
        }
    }
}

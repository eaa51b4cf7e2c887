// Stand-in backend: the forms an item asks for before it goes into the cart (Searchpage_dynamicFormClick,
// Mutli_Attach_For_Form, GetFormDropDownValues, GetSwingFormDetails), over the forms, drop-down values and swing door
// locations of seed.json; a form's attached files join the uploaded files.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using GARDETRA.Jalvavia.API.constants;

namespace NortaTro.Server
{
    public static class FormHandlers
    {
        static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        static IEnumerable<JsonElement> Items(JsonElement element)
        {
            return element.ValueKind == JsonValueKind.Array ? element.EnumerateArray() : Enumerable.Empty<JsonElement>();
        }

        /// <summary>Parameter: dynamicFormBO{formName}. The form's questions (FormDataDt) and the options of its choices
        /// (OptionsDataDt); a form not known has no question, and the item needs none.</summary>
        [Method(methodNames.Searchpage_dynamicFormClick)]
        public static object FormQuestions(Call call)
        {
            Form form = call.Data.Forms.FirstOrDefault(f => Same(f.Name, call.Get("formName")));
            List<FormQuestion> questions = form?.Questions ?? new List<FormQuestion>();
            return new Dictionary<string, object>
            {
                ["FormDataDt"] = questions.Select(q => new Dictionary<string, object>
                {
                    ["FORMNAME"] = form.Name, ["QUESTIONNO"] = (double)q.No, ["QUESTIONS"] = q.Text, ["MANDATORY"] = q.Mandatory ? "Y" : "N", ["TYPE"] = q.Type,
                    ["MAXLENGTH"] = q.MaxLength, ["ADD_DTTM"] = "2024-01-02T00:00:00", ["MODIFIED_DTTM"] = null, ["ISACTIVE"] = "Y", ["PREFILLTEXT"] = q.Prefill,
                    ["ADDITIONALINFO"] = q.Info, ["MINNUMBER"] = q.Min, ["MAXNUMBER"] = q.Max, ["PLACEHOLDERTEXT"] = q.Placeholder, ["ATTACHMENT"] = q.Attachment,
                    ["ATTACHMENT_FILE_NAME"] = q.Attachment?.Split('/').Last(), ["ATTACHMENT_LABEL"] = q.AttachmentLabel, ["ATTACHMENT_DESC"] = q.AttachmentDesc
                }).ToList(),
                ["OptionsDataDt"] = questions.SelectMany(q => q.Options.Select(o => new Dictionary<string, object>
                {
                    ["FORMNAME"] = form.Name, ["QUESTIONNO"] = (double)q.No, ["OPTIONS"] = o
                })).ToList(),
                ["ErrorMessageDT"] = new object[0]
            };
        }

        /// <summary>Parameter: [MutliAttachmentBO{QuestionNo, QuestionName, FileName, FileByte (base64)}]. Keeps each file
        /// and answers the same list with the address it is kept at (FileURL), as JSON text in a JSON string; a file that is not
        /// base64 is invalid data.</summary>
        [Method(methodNames.Mutli_Attach_For_Form)]
        public static object AttachFiles(Call call)
        {
            Data data = call.Data;
            var hosted = new List<Dictionary<string, object>>();
            foreach (JsonElement file in Items(call.Parameter))
            {
                byte[] bytes;
                try
                {
                    bytes = Convert.FromBase64String(Json.Text(file, "FileByte") ?? "");
                }
                catch (FormatException)
                {
                    return "Invalid data";
                }
                string name = Json.Text(file, "FileName") ?? "file";
                string path = $"{data.Config.NonCatalogFilePath}{DateTime.Now:yyMMdd_HHmmss}_{data.Uploads.Count + 1}_{name}";
                data.Uploads[path] = bytes;
                hosted.Add(new Dictionary<string, object>
                {
                    ["QuestionNo"] = Json.Text(file, "QuestionNo"), ["QuestionName"] = Json.Text(file, "QuestionName"), ["MANDATORY"] = Json.Text(file, "MANDATORY") == "true",
                    ["FileName"] = name, ["FileByte"] = "", ["FileURL"] = "https://files.example/" + path, ["UserID"] = Json.Text(file, "UserID"), ["UserBU"] = Json.Text(file, "UserBU")
                });
            }
            return Json.Serialize(hosted);
        }

        /// <summary>Parameter: ObrorelFormDDBO{Supplier_ID, Form_Name[], Label_Name[]}. The supplier's values of those labels
        /// of those forms: [{SUPPLIER_ID, FORM_NAME, LABEL_NAME, DD_VALUES}].</summary>
        [Method(methodNames.GetFormDropDownValues)]
        public static object DropDownValues(Call call)
        {
            List<string> forms = Items(Json.Object(call.Parameter, "Form_Name")).Select(f => f.GetString()).ToList();
            List<string> labels = Items(Json.Object(call.Parameter, "Label_Name")).Select(l => l.GetString()).ToList();
            return call.Data.FormDropDowns
                .Where(d => Same(d.SupplierID, call.Get("Supplier_ID")) && forms.Any(f => Same(f, d.Form)) && labels.Any(l => Same(l, d.Label)))
                .SelectMany(d => d.Values.Select(v => new Dictionary<string, string> { ["SUPPLIER_ID"] = d.SupplierID, ["FORM_NAME"] = d.Form, ["LABEL_NAME"] = d.Label, ["DD_VALUES"] = v }))
                .ToList();
        }

        /// <summary>No parameter. The hardware of each swing door location, every column present (blank where the location has
        /// none).</summary>
        [Method(methodNames.GetSwingFormDetails)]
        public static object SwingDoorDetails(Call call)
        {
            string[] columns = { "DOOR_LOCATION", "DOOR_SIZE", "HINGE", "LIGHTKIT", "DOOR_VIEWER", "EXIT_DEVICE", "EXIT_TRIM", "LEVERSET", "SFIC_LEVERSET", "DEADBOLT",
                "SFIC_DEADBOLT", "CLOSER", "KICKPLATE", "DOOR_SWEEP", "WEATHER_SEAL", "THRESHOLD", "ELECTRIC_STRIKE", "CARD_READER", "TIME_DELAY_MODULE", "DOOR_OPERATOR", "SFIC_HOUSING" };
            return call.Data.SwingDoors.Select(door => columns.ToDictionary(c => c, c => door.GetValueOrDefault(c) ?? "")).ToList();
        }
    }
}

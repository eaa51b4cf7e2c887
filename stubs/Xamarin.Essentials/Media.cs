// Stand-in for Xamarin.Essentials MediaPicker and FilePicker: the photo or file is the path the screen stand-in
// answers with (DeviceStandIn.Answer); no answer is a cancel (null).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class FileBase
    {
        public FileBase(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }

        public string FileName { get; set; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public class FileResult : FileBase
    {
        public FileResult(string fullPath) : base(fullPath)
        {
        }
    }

    public class MediaPickerOptions
    {
        public string Title { get; set; }
    }

    public static class MediaPicker
    {
        public static bool IsCaptureSupported => true;

        public static Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => Ask("photo", options?.Title);

        public static Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null) => Ask("photo", options?.Title);

        internal static async Task<FileResult> Ask(string kind, string title)
        {
            var path = await DeviceStandIn.AskAsync(kind, title ?? "");
            return string.IsNullOrEmpty(path) ? null : new FileResult(path);
        }
    }

    public enum DevicePlatform
    {
        Unknown,
        Android,
        iOS
    }

    public class FilePickerFileType
    {
        public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes)
        {
            FileTypes = fileTypes;
        }

        public IDictionary<DevicePlatform, IEnumerable<string>> FileTypes { get; }

        public IEnumerable<string> Value => FileTypes.TryGetValue(DevicePlatform.Android, out var types) ? types : new string[0];
    }

    public class PickOptions
    {
        public string PickerTitle { get; set; }

        public FilePickerFileType FileTypes { get; set; }
    }

    public static class FilePicker
    {
        public static Task<FileResult> PickAsync(PickOptions options = null) => MediaPicker.Ask("file", Prompt(options));

        public static async Task<IEnumerable<FileResult>> PickMultipleAsync(PickOptions options = null)
        {
            var file = await PickAsync(options);
            return file == null ? null : new[] { file };
        }

        static string Prompt(PickOptions options) => (options?.PickerTitle ?? "")
            + (options?.FileTypes == null ? "" : " (" + string.Join(", ", options.FileTypes.Value) + ")");
    }
}

/// <summary>
/// Holds Git repository details and version numbers as compile-time constants, grouped into nested
/// classes so callers read values such as ThisAssembly.Git.SemVer.Major without any runtime lookup.
/// </summary>
internal class ThisAssembly
{
    public class Git
    {
        public const string Branch = "beta-5.0.0-sr15-pre1";
        public const string Sha = "ce1731b0a0dc885b3d4842220a56ea682e0842ef";
        public const string Commits = "987";
        public const string Tag = "beta-5.0.0-sr15-pre1";
        public const string BaseTag = "beta-5.0.0-sr15-pre1";

        public class SemVer
        {
            public const string Major = "5";
            public const string Minor = "0";
            /// <summary>
            /// Patch has the same value as Commits, while BaseVersion.Patch stays 0.
            /// </summary>
            public const string Patch = "987";
            public const string Label = "";
            public const string DashLabel = "";
            public const string Source = "File";
        }

        public class BaseVersion
        {
            public const string Major = "5";
            public const string Minor = "0";
            public const string Patch = "0";
        }

        /// <summary>
        /// Commit is the first nine characters of Sha.
        /// </summary>
        public const string Commit = "ce1731b0a";
        public const bool IsDirty = false;
        /// <summary>
        /// IsDirtyString holds the same value as IsDirty, as text.
        /// </summary>
        public const string IsDirtyString = "false";
    }
}

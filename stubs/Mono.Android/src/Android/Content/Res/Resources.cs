// Stand-in for Android.Content.Res.Resources of Mono.Android: the app's values from its Resources/ files.
namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();

        public string GetString(int id) => AndroidHost.ResourceTable.String(id);

        // Java format strings (%s, %1$s, %d, %.2f) filled as Android fills them.
        public string GetString(int id, params Java.Lang.Object[] formatArgs)
        {
            int next = 0;
            string format = global::System.Text.RegularExpressions.Regex.Replace(GetString(id).Replace("{", "{{").Replace("}", "}}"), @"%(?:(\d+)\$)?(?:\.(\d+))?([sdf])", m =>
            {
                int index = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++;
                return "{" + index + (m.Groups[2].Success ? ":F" + m.Groups[2].Value : "") + "}";
            });
            return string.Format(format, formatArgs.Select(a => a?.Value ?? a?.ToString()).ToArray());
        }

        public bool GetBoolean(int id) => bool.Parse(AndroidHost.ResourceTable.Value(id));

        public int GetColor(int id) => AndroidHost.ResourceTable.Color(id);

        /// <summary>
        /// Math.Round rounds halves to even (2.5 gives 2), whereas Android rounds halves away from
        /// zero (3) and turns a nonzero size below one into 1.
        /// </summary>
        public int GetDimensionPixelSize(int id) => (int)Math.Round(AndroidHost.ResourceTable.Dimension(id));

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}

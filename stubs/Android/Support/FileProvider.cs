// Stand-in for Android Support's FileProvider: a content Uri for a file, only for an authority that the
// app's manifest declares.
using System;

namespace Android.Support.V4.Content
{
    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Android.Content.Context context, string authority, Java.IO.File file)
        {
            if (!Android.Content.Manifest.HasProvider(authority))
                throw new ArgumentException("Couldn't find meta-data for provider with authority " + authority);
            return new Android.Net.Uri(file.Path);
        }
    }
}

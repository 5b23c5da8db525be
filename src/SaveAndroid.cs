/*
 * Writes a document held in memory to the app's Facturas folder and opens it in another app that
 * the user picks. An existing file with the same name is replaced, and the file is shared through
 * a FileProvider content URI typed by the MIME type of its extension.
 */
using System;
using System.IO;
using Android.Content;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using Java.IO;
using OSFile = Java.IO.File;


namespace telrero
{

    class SaveAndroid
    {
        public void SaveAndView(string fileName, String contentType, MemoryStream stream, AppCompatActivity activity)
        {
            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            OSFile directory = new OSFile(path + "/Facturas");
            // Mkdir returns false when the folder already exists, so repeated saves go on
            // normally.
            directory.Mkdir();
            OSFile file = new OSFile(directory, fileName);
            if (file.Exists())
                file.Delete();

            FileOutputStream outs = new FileOutputStream(file);
            // Closing in finally releases the file even when writing fails; the exception still
            // reaches the caller.
            try
            {
                outs.Write(stream.ToArray());
                outs.Flush();
            }
            finally
            {
                outs.Close();
            }

            if (file.Exists())
            {
                // The authority is the package name plus ".provider", which must match a provider
                // declared in the manifest. Together with GrantReadUriPermission, the content URI
                // lets the chosen app read the private file.
                var uri = FileProvider.GetUriForFile(activity, Android.App.Application.Context.PackageName + ".provider", file);

                // Example: "factura.pdf" gives extension "pdf", which maps to "application/pdf".
                var MimeType = Android.Webkit.MimeTypeMap.GetFileExtensionFromUrl(Android.Net.Uri.FromFile(file).ToString());
                var Mime = Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(MimeType);

                Intent intent = new Intent(Intent.ActionView);
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                intent.AddFlags(ActivityFlags.NewTask);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.SetDataAndType(uri, Mime);

                activity.StartActivity(Intent.CreateChooser(intent, "Abrir con"));
            }
        }
    }
}

/*
 * Lets the user take a photo with the device camera, stores it in the form as Base64 text and then
 * runs the form's SAVEIMAGE controller. The F11 action checks for a camera, and TakePhoto creates
 * a temporary file and passes its content URI to the capture activity. OnActivityResult reads that
 * same file through _currentPhotoPath, shrinks and recompresses it, and writes the result into the
 * IMAGE control. It clears the ID control before saving and tries to delete the temporary file
 * after every result.
 */
using System;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Java.IO;
using Application = Android.App.Application;

namespace ru.az.Terminal.Container
{
    public class ImageForm : TermDroid.BasePanel
    {

        /// <summary>
        /// Path of the temporary photo; CreateImageFile sets it before the camera starts, and
        /// OnActivityResult reads and deletes it.
        /// </summary>
        private string _currentPhotoPath;


        public ImageForm(Context context, Transport.Form form, Transport.MethodObject resObj)
            : base(context, form, resObj)
        {
            registerAction(new Transport.ActionData(null, "startcamera", "F11", "Добавить"));


        }
        protected override void onAction(string code)
        {
            base.onAction(code);
            if (code.Equals("startcamera"))
            {

                // Checks for a camera facing either way before building the intent; without one
                // the user sees a message and nothing else happens.
                if (!contextActivity.PackageManager.HasSystemFeature("android.hardware.camera.any"))
                {

                    Toast.MakeText(contextActivity, "Камера не обнаружена.", ToastLength.Long).Show();
                    return;
                }
                else
                {
                    TakePhoto();

                    return;
                }
            }
        }
        protected void TakePhoto()
        {
            var intent = new Intent("android.media.action.IMAGE_CAPTURE");
            // The file must exist before the intent starts, because the camera app writes the
            // picture into it; null means creation failed and the error was already shown.
            var imgFile = CreateImageFile();

            if (imgFile != null)
            {
                try
                {
                    // The authority must match a FileProvider declared for this package with the
                    // ".fileprovider" suffix; GetUriForFile throws if it does not, and the catch
                    // below shows that as a message.
                    var photoUri = FileProvider.GetUriForFile(contextActivity, contextActivity.PackageName + ".fileprovider", imgFile);

                    if (photoUri == null)
                    {
                        Toast.MakeText(contextActivity, "photoUri is null", ToastLength.Short).Show();
                        return;
                    }

                    intent.PutExtra(MediaStore.ExtraOutput, photoUri);
                    StartActivityForResult(intent, 0);
                }
                catch (Exception ex)
                {
                    Toast.MakeText(contextActivity, "ERR: " + ex.Message, ToastLength.Long).Show();
                }

            }
        }
        public override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {

            base.OnActivityResult(requestCode, resultCode, data);
            try
            {


                // Request code 0 is the one TakePhoto uses; any other code or a cancelled capture
                // goes straight to the finally block.
                if (requestCode == 0 && resultCode == Android.App.Result.Ok)
                {

                    var imageControl = (TermDroid.ImageControl)getControl("IMAGE");

                    if (imageControl == null)
                    {
                        Toast.MakeText(contextActivity, "Control is null", ToastLength.Short).Show();
                        return;
                    }

                    byte[] imageBytes = CompressBitmap(_currentPhotoPath, 600, 800);

                    string base64 = System.Convert.ToBase64String(imageBytes);

                    imageControl.Value = base64;



                    // The form must contain an ID control holding a NumberBox, whose value is set
                    // to null before the save.
                    BaseControl idControl = getControl("ID");
                    if (idControl == null)
                    {
                        throw new Exception("Параметр ImageId с кодом ID отсутсвует в форме.");
                    }

                    ((ru.az.Controls.NumberBox)idControl.getControl()).Value = null;


                    // Runs only after IMAGE and ID are set, so the controller sees the new
                    // picture; any exception on the way is shown as a message instead.
                    execController("SAVEIMAGE");


                }

            }
            catch (Exception ex)
            {
                Toast.MakeText(contextActivity, ex.Message ?? "", ToastLength.Long).Show();

            }
            finally
            {
                // Удаляем временный файл, если он существует
                try
                {
                    // Runs on every path, including the early return above; a failed delete, or a
                    // null path when no file was created, is ignored.
                    System.IO.File.Delete(_currentPhotoPath);
                }
                catch (Exception)
                {
                }

            }

        }

        /// <summary>
        /// Decodes in two passes: the first, with InJustDecodeBounds, only fills OutWidth and
        /// OutHeight; the second decodes a downsampled copy in RGB565, two bytes per pixel instead
        /// of four. The bitmap is compressed at quality 80, as WebP on API 14 or later, otherwise
        /// JPEG, then recycled.
        /// </summary>
        public byte[] CompressBitmap(string filePath, int targetWidth, int targetHeight)
        {
            BitmapFactory.Options options = new BitmapFactory.Options
            {
                InJustDecodeBounds = true // Загружаем только размеры изображения для расчёта InSampleSize
            };

            BitmapFactory.DecodeFile(filePath, options);

            // Рассчитываем InSampleSize
            options.InSampleSize = CalculateInSampleSize(options.OutWidth, options.OutHeight, targetWidth, targetHeight);

            // Используем более лёгкий формат Bitmap.Config.Rgb565
            options.InPreferredConfig = Bitmap.Config.Rgb565;
            options.InJustDecodeBounds = false;

            // Декодируем уменьшенное изображение
            Bitmap bitmap = BitmapFactory.DecodeFile(filePath, options);

            using (MemoryStream stream = new MemoryStream())
            {
                // Упрощаем выбор формата для Android API >= 14
                Bitmap.CompressFormat format = Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.IceCreamSandwich
                    ? Bitmap.CompressFormat.Webp
                    : Bitmap.CompressFormat.Jpeg;
                // Сжимаем изображение
                bitmap.Compress(format, 80, stream);

                // Освобождаем память
                bitmap.Recycle();

                // Возвращаем массив байтов
                return stream.ToArray();
            }
        }

        // Рассчитываем оптимальный InSampleSize
        private int CalculateInSampleSize(int originalWidth, int originalHeight, int targetWidth, int targetHeight)
        {
            int inSampleSize = 1;

            if (originalHeight > targetHeight || originalWidth > targetWidth)
            {
                int halfHeight = originalHeight / 2;
                int halfWidth = originalWidth / 2;

                // Doubles the factor while half the original size divided by it still reaches the
                // target on both sides; a 3000 by 4000 photo with a 600 by 800 target stops at 4,
                // decoding to 750 by 1000. A picture within the target keeps 1.
                while ((halfHeight / inSampleSize) >= targetHeight && (halfWidth / inSampleSize) >= targetWidth)
                {
                    inSampleSize *= 2;
                }
            }

            return inSampleSize;
        }

        private Java.IO.File CreateImageFile()
        {
            Java.IO.File image = null;

            try
            {
                string uid = System.Guid.NewGuid().ToString();
                var imageFileName = "NAME_" + uid; // Уникальное имя файла
                var storageDir = contextActivity.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures);

                // CreateTempFile inserts generated characters between prefix and ".jpg", giving a
                // new file each call; on failure the message is shown and null returned.
                image = Java.IO.File.CreateTempFile(imageFileName, ".jpg", storageDir);
                _currentPhotoPath = image.Path; // Путь к файлу
            }
            catch (Exception ex)
            {
                Toast.MakeText(contextActivity, ex.Message ?? "", ToastLength.Long).Show();

            }

            return image;
        }
    }
}

/*
 * Receives Firebase Cloud Messaging messages, turns each into a Mensagem record, shows it as an
 * Android notification, stores it in the local SQLite database and reports its receipt to the
 * server. OnMessageReceived reads the notification part and then the data map into the string
 * fields, taking the user's Matricula from the Usuario table or from the Xamarin.Forms application
 * properties. Any exception there sends the message down a data-only path that marks the title
 * with "*" and uses Constants.SEM_MARTICULA. Its finally block skips any MessageId already stored,
 * so a repeated delivery is neither shown, saved nor reported twice.
 */
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using SelbeMex.Arguments;
using SelbeMex.Models;
using SelbeMex.Services;
using SelbeMex.Util;
using Firebase.Iid;
using Firebase.Messaging;
using SQLite;

namespace SelbeMex.Droid
{
    /// <summary>
    /// The MESSAGING_EVENT intent filter routes incoming Firebase messages to OnMessageReceived.
    /// </summary>
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        // Keeps the message being handled so the catch block can still read its data map after the
        // try block fails.
        RemoteMessage messageOpenApp;
        // Holds the server's reply to the last receipt report, assigned after the await in the
        // finally block.
        MensagemResponse mensagemResponse;

        // Obtained once by the field initializer, so every message this service object handles
        // reuses the same connection for the user lookup, the duplicate check and the insert.
        SQLiteConnection db = DbService.IniciarBanco();

        const string TAG = "MyFirebaseMsgService";

        // These are fields, not locals; each message clears them first, so a key the payload
        // lacks is empty rather than an earlier message's value.
        string url = string.Empty, icon = string.Empty, body = string.Empty, title = string.Empty, image = string.Empty, label = string.Empty;
        // Replaced at the start of each message, so the catch block fills the same object the try
        // block may already have partly filled.
        Mensagem mensagem;

        // Because the override is async void, Firebase's caller gets control back at the first
        // await in the finally block and cannot observe the receipt report's result or exceptions.
        public async override void OnMessageReceived(RemoteMessage message)
        {

            mensagem = new Mensagem();
            url = icon = body = title = image = label = string.Empty;

            try
            {
                messageOpenApp = message;

                if (message != null)
                {
                    // The first stored Usuario wins; with an empty table the user comes from the
                    // application properties. A missing "usuarioLogado" key makes the indexer
                    // throw KeyNotFoundException, and a value that is not a Usuario leaves null
                    // through the as-cast so Matricula below throws; both end in the catch path.
                    var usuario = db.Table<Usuario>().FirstOrDefault();
                    if(usuario == null)
                    {
                        usuario = Xamarin.Forms.Application.Current.Properties["usuarioLogado"] as Usuario;
                    }
                    
                    
                    // Notification fields are read first and the data map then overrides them, so
                    // a notification title "A" with data title "B" ends as "B". The icon differs:
                    // data supplies it only when the notification gave none, so notification icon
                    // "x" with data icon "y" keeps "x".
                    if (message.GetNotification() != null)
                    {
                        title = message.GetNotification().Title;
                        body = message.GetNotification().Body;
                        icon = message.GetNotification().Icon;
                    }

                    // Each key is matched by name, so only keys the payload carries are read and
                    // absent ones keep the empty string set at the start.
                    foreach (var item in messageOpenApp.Data.Keys)
                    {
                        if (item.Equals("title"))
                            messageOpenApp.Data.TryGetValue(item, out title);
                        if (item.Equals("body"))
                            messageOpenApp.Data.TryGetValue(item, out body);
                        if (string.IsNullOrEmpty(icon) && item.Equals("icon"))
                            messageOpenApp.Data.TryGetValue(item, out icon);
                        if (item.Equals("label"))
                            messageOpenApp.Data.TryGetValue(item, out label);
                        if (item.Equals("image"))
                            messageOpenApp.Data.TryGetValue(item, out image);
                        if (item.Equals("url"))
                            messageOpenApp.Data.TryGetValue(item, out url);
                    }

                    mensagem.Titulo = title;
                    mensagem.Corpo = body;
                    mensagem.Url = url;
                    mensagem.Icon = icon;
                    // Local reception time stored with the record; the receipt report later takes
                    // its own timestamp.
                    mensagem.Data = DateTime.Now;
                    mensagem.Imagem = image;
                    // Throws NullReferenceException when no user was found, which moves the whole
                    // message to the catch path.
                    mensagem.Matricula = usuario.Matricula;
                    // This MessageId is the key the finally block uses to recognise a message
                    // already stored.
                    mensagem.MessageId = messageOpenApp.MessageId;
                    mensagem.Label = label;
                    
                }
            }
            catch (Exception)
            {
                // Re-reads the data map without the notification-icon guard, so a data "icon"
                // always wins here; title, body and icon read from the notification before the
                // failure stay when the data map lacks those keys.
                foreach (var item in messageOpenApp.Data.Keys)
                {
                    if (item.Equals("title"))
                        messageOpenApp.Data.TryGetValue(item, out title);
                    if (item.Equals("body"))
                        messageOpenApp.Data.TryGetValue(item, out body);
                    if (item.Equals("image"))
                        messageOpenApp.Data.TryGetValue(item, out image);
                    if (item.Equals("label"))
                        messageOpenApp.Data.TryGetValue(item, out label);
                    if (item.Equals("icon"))
                        messageOpenApp.Data.TryGetValue(item, out icon);
                    if (item.Equals("url"))
                        messageOpenApp.Data.TryGetValue(item, out url);
                }

                // Marks a record built on the failure path: a title "Oferta" is stored as
                // "*Oferta" and the Matricula is Constants.SEM_MARTICULA.
                mensagem.Titulo = "*" + title;
                mensagem.Corpo = body;
                mensagem.Url = url;
                mensagem.Icon = icon;
                mensagem.Data = DateTime.Now;
                mensagem.MessageId = message.MessageId;
                mensagem.Imagem = image;
                mensagem.Label = label;
                mensagem.Matricula = Constants.SEM_MARTICULA;
            }
            finally
            {
                // Runs after either path; a MessageId already in the Mensagem table skips
                // notification, insert and report alike.
                var msg = db.Table<Mensagem>().Where(x => x.MessageId == message.MessageId).FirstOrDefault();

                if (msg == null)
                {
                    // The notification takes the string fields, so the "*" prefix from the failure
                    // path appears only in the stored record, not on screen.
                    SendNotification(body, title, url, icon, image);

                    // Inserted before the report is awaited, so the record is kept even if the
                    // server call then fails.
                    db.Insert(mensagem);
                    
                    mensagemResponse = await ResponseReceiveMessage(mensagem);
                }
            }
        }
        // Builds a notification straight from a RemoteMessage's data map, with a fresh id per call
        // so successive notifications stack instead of replacing one another, and creates the
        // channel itself on Android 8.0 and later.
        public void SendNotification(RemoteMessage messageAPP)
        {
            try
            {
                NotificationManager notificationManager =
                 (NotificationManager)GetSystemService(NotificationService);

                // The first run of digits in a new GUID string seeds a Random: a GUID beginning
                // "ab12cd" gives seed 12, and the id falls between 0 and 999999998. A digit run
                // beyond the Int32 range makes Convert.ToInt32 throw, and the outer catch then
                // only logs.
                var idNotification = Convert.ToInt32(Regex.Match(Guid.NewGuid().ToString(), @"\d+").Value);
                int id = new Random(idNotification).Next(0, 999999999);

                var intent = new Intent(this, typeof(MainActivity));

                // Request code 0 with CancelCurrent cancels any earlier pending intent with the
                // same code and intent before this one is created.
                PendingIntent pending =
                    PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.CancelCurrent);

                NotificationCompat.Builder notificationBuilder;
                string urlMsg, iconMsg, bodyMsg, titleMsg, imageMsg, labelMsg;
                Bitmap imageIcon, imageImage;

                // Android 8.0 (API 26) and later need a channel for the builder; older versions
                // use the channel-less builder and the priority set below.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {

                    NotificationChannel channel =
                        new NotificationChannel(MainActivity.CHANNEL_ID,
                            new Java.Lang.String("Primary"),
                            NotificationImportance.High)
                        {
                            LightColor = (int)Color.Green,
                        };
                    notificationManager.CreateNotificationChannel(channel);

                    notificationBuilder = new NotificationCompat.Builder(this, MainActivity.CHANNEL_ID);
                }
                else
                {
                    notificationBuilder = new NotificationCompat.Builder(this);
                }

                // Locals start empty, so a missing key yields an empty title or body and skips the
                // matching download.
                urlMsg = string.Empty;
                iconMsg = string.Empty;
                bodyMsg = string.Empty;
                titleMsg = string.Empty;
                imageMsg = string.Empty;
                labelMsg = string.Empty;

                foreach (var item in messageAPP.Data.Keys)
                {
                    if (item.Equals("title"))
                        messageAPP.Data.TryGetValue(item, out titleMsg);
                    if (item.Equals("body"))
                        messageAPP.Data.TryGetValue(item, out bodyMsg);
                    if (item.Equals("image"))
                        messageAPP.Data.TryGetValue(item, out imageMsg);
                    if (item.Equals("label"))
                        messageAPP.Data.TryGetValue(item, out label);
                    if (item.Equals("icon"))
                        messageAPP.Data.TryGetValue(item, out iconMsg);
                    if (item.Equals("url"))
                        messageAPP.Data.TryGetValue(item, out urlMsg);
                }

                imageIcon = null;
                imageImage = null;

                // A failed download leaves its bitmap null, which selects one of the plainer
                // layouts below.
                try
                {
                    if (!string.IsNullOrEmpty(iconMsg))
                    {
                        imageIcon = GetImageBitmapFromUrl(iconMsg);
                    }
                    if (!string.IsNullOrEmpty(imageMsg))
                    {
                        imageImage = GetImageBitmapFromUrl(imageMsg);
                    }
                }
                catch (IOException)
                {

                }
                catch (WebException)
                {

                }

                // Both images loaded: the downloaded icon is the large icon and the image is the
                // expanded picture.
                if (imageIcon != null && imageImage != null)
                {
                    notificationBuilder.SetContentIntent(pending).SetContentTitle(titleMsg).SetContentText(bodyMsg)
                        .SetLargeIcon(imageIcon)
                        .SetSmallIcon(Resource.Drawable.PushIcon)
                        .SetStyle(new NotificationCompat.BigTextStyle().BigText(bodyMsg))
                        .SetStyle(new NotificationCompat.BigPictureStyle().BigPicture(imageImage))
                        .SetPriority((int)NotificationPriority.High)
                        .SetColor((int)Color.LightYellow)
                        .SetAutoCancel(true);

                    notificationManager.Notify(id, notificationBuilder.Build());
                }
                else if (imageIcon == null && imageImage != null)
                {
                    // Only the image loaded: the app's PushIcon drawable stands in as the large
                    // icon.
                    notificationBuilder.SetContentIntent(pending).SetContentTitle(titleMsg).SetContentText(bodyMsg)
                        .SetLargeIcon(BitmapFactory.DecodeResource(Resources, Resource.Drawable.PushIcon))
                        .SetSmallIcon(Resource.Drawable.PushIcon)
                        .SetStyle(new NotificationCompat.BigTextStyle().BigText(bodyMsg))
                        .SetStyle(new NotificationCompat.BigPictureStyle().BigPicture(imageImage))
                        .SetPriority((int)NotificationPriority.High)
                        .SetColor((int)Color.LightYellow)
                        .SetAutoCancel(true);

                    notificationManager.Notify(id, notificationBuilder.Build());
                }
                else
                {
                    // No image loaded, including when only the icon did: text-only expanded style
                    // with the PushIcon large icon.
                    notificationBuilder.SetContentIntent(pending).SetContentTitle(titleMsg).SetContentText(bodyMsg)
                        .SetLargeIcon(BitmapFactory.DecodeResource(Resources, Resource.Drawable.PushIcon))
                        .SetSmallIcon(Resource.Drawable.PushIcon)
                        .SetStyle(new NotificationCompat.BigTextStyle().BigText(bodyMsg))
                        .SetPriority((int)NotificationPriority.High)
                        .SetColor((int)Color.LightYellow)
                        .SetAutoCancel(true);

                    notificationManager.Notify(id, notificationBuilder.Build());
                }
            }
            catch (Exception ex)
            {
                // Any failure, id and channel creation included, is only logged and no
                // notification is shown.
                Log.Error(TAG, ex.ToString());
            }
        }
        // Shows the notification for OnMessageReceived; every call notifies with
        // MainActivity.NOTIFICATION_ID, so a new message replaces the one already on screen
        // instead of adding another.
        void SendNotification(string messageBody, string title, string url, string icon, string image)
        {

            try
            {
                NotificationManager notificationManager =
                 (NotificationManager)GetSystemService(NotificationService);

                var intent = new Intent(this, typeof(MainActivity));
                // ClearTop finishes any activities above an existing MainActivity in the task when
                // the notification is tapped.
                intent.AddFlags(ActivityFlags.ClearTop);

                PendingIntent pending =
                    PendingIntent.GetActivity(this, MainActivity.NOTIFICATION_ID, intent, PendingIntentFlags.CancelCurrent);

                NotificationCompat.Builder notificationBuilder;

                // The icon is downloaded only when an image is present too; a message with an icon
                // but no image takes the red text-only layout.
                if (!string.IsNullOrEmpty(image))
                {
                    Bitmap imageIcon = null;
                    Bitmap imageImage = null;

                    // A failed download (IOException, or WebException from WebClient) leaves the
                    // image null, so the notification falls back to the layouts below.
                    try
                    {
                        if (!string.IsNullOrEmpty(icon))
                        {
                            imageIcon = GetImageBitmapFromUrl(icon);
                        }
                        if (!string.IsNullOrEmpty(image))
                        {
                            imageImage = GetImageBitmapFromUrl(image);
                        }
                    }
                    catch (IOException)
                    { }
                    catch (WebException)
                    { }

                    // Both downloads succeeded: icon as the large icon, image as the expanded
                    // picture.
                    if (imageIcon != null && imageImage != null)
                    {
                        notificationBuilder = new NotificationCompat.Builder(this, MainActivity.CHANNEL_ID)
                                                        .SetSmallIcon(Resource.Drawable.PushIcon)
                                                        .SetContentTitle(title)
                                                        .SetContentText(messageBody)
                                                        .SetLargeIcon(imageIcon)
                                                        .SetStyle(new NotificationCompat.BigTextStyle().BigText(messageBody))
                                                        .SetStyle(new NotificationCompat.BigPictureStyle().BigPicture(imageImage))
                                                        .SetAutoCancel(true)
                                                        .SetColor((int)Color.LightYellow)
                                                        .SetContentIntent(pending); ;

                        notificationManager.Notify(MainActivity.NOTIFICATION_ID, notificationBuilder.Build());
                    }
                    else if (imageIcon == null && imageImage != null)
                    {
                        // Only the image loaded: no large icon is set at all.
                        notificationBuilder = new NotificationCompat.Builder(this, MainActivity.CHANNEL_ID)
                                                       .SetSmallIcon(Resource.Drawable.PushIcon)
                                                       .SetContentTitle(title)
                                                       .SetContentText(messageBody)
                                                       .SetStyle(new NotificationCompat.BigTextStyle().BigText(messageBody))
                                                       .SetStyle(new NotificationCompat.BigPictureStyle().BigPicture(imageImage))
                                                       .SetAutoCancel(true)
                                                       .SetColor((int)Color.LightYellow)
                                                       .SetContentIntent(pending);

                        notificationManager.Notify(MainActivity.NOTIFICATION_ID, notificationBuilder.Build());
                    }
                    else
                    {
                        // The image failed: the large icon is whatever the icon download produced,
                        // possibly null, with a text-only expanded style.
                        notificationBuilder = new NotificationCompat.Builder(this, MainActivity.CHANNEL_ID)
                                                        .SetSmallIcon(Resource.Drawable.PushIcon)
                                                        .SetContentTitle(title)
                                                        .SetContentText(messageBody)
                                                        .SetLargeIcon(imageIcon)
                                                        .SetStyle(new NotificationCompat.BigTextStyle().BigText(messageBody))
                                                        .SetAutoCancel(true)
                                                        .SetColor((int)Color.LightYellow)
                                                        .SetContentIntent(pending); ;

                        notificationManager.Notify(MainActivity.NOTIFICATION_ID, notificationBuilder.Build());
                    }

                }
                else
                {
                    // No image in the message: text-only expanded style, coloured red instead of
                    // light yellow.
                    notificationBuilder = new NotificationCompat.Builder(this, MainActivity.CHANNEL_ID)
                                                    .SetSmallIcon(Resource.Drawable.PushIcon)
                                                    .SetContentTitle(title)
                                                    .SetContentText(messageBody)
                                                    .SetStyle(new NotificationCompat.BigTextStyle().BigText(messageBody))
                                                    .SetAutoCancel(true)
                                                    .SetColor((int)Color.Red)
                                                    .SetContentIntent(pending); ;

                    notificationManager.Notify(MainActivity.NOTIFICATION_ID, notificationBuilder.Build());
                }



            }
            catch (Exception ex)
            {
                // Failures are only logged; OnMessageReceived still inserts and reports the
                // message afterwards.
                Log.Error(TAG, ex.ToString());
            }
        }

        // Label and Matricula come from the stored record, DataHoraRecebido is the time of this
        // call and DataHoraLeitura is sent as null.
        private async Task<MensagemResponse> ResponseReceiveMessage(Mensagem mensagem)
        {
            MensagemRequest mensagemRequest = new MensagemRequest();

            mensagemRequest.Label = mensagem.Label;
            mensagemRequest.Matricula = mensagem.Matricula;
            mensagemRequest.DataHoraRecebido = DateTime.Now;
            mensagemRequest.DataHoraLeitura = null;
            
            return await MessageService.RespostaRecebimento(mensagemRequest);
        }

        // Downloads synchronously with WebClient, blocking the calling thread; exceptions from
        // DownloadData reach the callers, which catch IOException and WebException.
        private Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;

            using (var webClient = new WebClient())
            {
                var imageBytes = webClient.DownloadData(url);
                // An empty download returns null, and BitmapFactory also returns null for bytes it
                // cannot decode, so callers treat null as no image.
                if (imageBytes != null && imageBytes.Length > 0)
                {
                    imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                }
            }
            return imageBitmap;
        }
    }
}

/*
 * Shows the activation form and, when the button is clicked, sends the entered email, password and
 * device name with this installation's id to the exchange service's Activate call. A reply with
 * data and status 0 is saved as the activation file, loaded into Activation and closes the screen.
 * Anything else, including a call that throws, shows the error in a dialog.
 */
using System;
using System.IO;
using Android.App;
using Android.OS;
using Android.Widget;
using Activation = ZalreDor.Common.Activation;

namespace ZalreDor
{
    /// <summary>
    /// Asks the licence server to activate this device. Only its answer to a successful
    /// activation becomes the activation file that Activation reads.
    /// </summary>
    [Activity(Label = "Activation")]
    public class ActivationActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activation);

            var txtEmail = FindViewById<EditText>(Resource.Id.txtActEmail);
            var txtPassword = FindViewById<EditText>(Resource.Id.txtActPassword);
            var txtDeviceName = FindViewById<EditText>(Resource.Id.txtActDeviceName);

            FindViewById<Button>(Resource.Id.btnActivate).Click += delegate
            {
                // Only the email is checked; an empty password or device name is still sent.
                if (txtEmail.Text.Length == 0)
                {
                    ShowMessage("Please enter your email address.");
                    return;
                }

                // Activate fills status and error by reference; if the call throws, status stays
                // 0.
                int status = 0;
                string error = "";
                byte[] data = null;
                try
                {
                    data = PUB.ExchangeService().Activate(txtEmail.Text, txtPassword.Text, txtDeviceName.Text, Activation.GetDeviceID(), "", "", "", "EN", ref status, ref error);
                }
                catch (Exception ex)
                {
                    PUB.LogError("Could not reach the activation server.", ex);
                    error = ex.Message;
                }

                // Both tests are needed: after an exception status is still 0 but data is null.
                if (data != null && status == 0)
                {
                    File.WriteAllBytes(Activation.ActivationFile, data);
                    // Load re-reads and decrypts the file just written, so the new keys and
                    // features take effect at once.
                    Activation.Load();
                    Toast.MakeText(this, "Activated", ToastLength.Long).Show();
                    Finish();
                }
                else
                {
                    ShowMessage("Activation failed: " + error);
                }
            };
        }

        void ShowMessage(string message)
        {
            new AlertDialog.Builder(this)
                .SetPositiveButton("OK", (sender, e) => { })
                .SetMessage(message)
                .SetTitle("Activation")
                .Show();
        }
    }
}

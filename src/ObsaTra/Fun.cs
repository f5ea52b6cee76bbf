using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Media.Imaging;

namespace ObsaTra
{
    /// <summary>
    /// Small helpers shared by the windows and dialogs.
    /// </summary>
    public static class Fun
    {
        /// <summary>
        /// Key of the password encryption; the server keeps the same key.
        /// </summary>
        private const string SecurityKey = "ObsaTra-Password-Key-v11";

        public static AlertDialog Alert(string title, string msg, string command)
        {
            return new AlertDialog(title, msg, command);
        }

        /// <summary>
        /// icon names an image in Assets, shown as the alert window's icon.
        /// </summary>
        public static AlertDialog Alert(string title, string msg, string command, string icon)
        {
            var alert = Alert(title, msg, command);
            alert.Icon = new BitmapImage(new Uri("pack://application:,,,/Assets/" + icon));
            return alert;
        }

        public static bool CheckInternetAvailability()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// Keeps the letters, digits and dashes of a licence key as typed or pasted, e.g.
        /// " abcd-1234 \t" gives "abcd-1234".
        /// </summary>
        public static string CleanString(string text)
        {
            return new string(text.Where(c => char.IsLetterOrDigit(c) || c == '-').ToArray());
        }

        /// <summary>
        /// Triple DES (ECB, PKCS7) of the UTF-8 text, as Base64. With useHashing the key is the MD5
        /// hash of SecurityKey, else its own bytes. The same text always gives the same result.
        /// </summary>
        public static string Encrypt(string toEncrypt, bool useHashing)
        {
            byte[] keyArray;
            byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);
            if (useHashing)
            {
                using (var md5 = new MD5CryptoServiceProvider())
                {
                    keyArray = md5.ComputeHash(Encoding.UTF8.GetBytes(SecurityKey));
                }
            }
            else
            {
                keyArray = Encoding.UTF8.GetBytes(SecurityKey);
            }

            using (var tdes = new TripleDESCryptoServiceProvider { Key = keyArray, Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 })
            using (ICryptoTransform transform = tdes.CreateEncryptor())
            {
                byte[] result = transform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
                return Convert.ToBase64String(result);
            }
        }
    }
}

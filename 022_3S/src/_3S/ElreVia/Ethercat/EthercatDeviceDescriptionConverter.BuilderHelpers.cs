/*
 * Helpers for the Ethercat device description converter: they create a description builder
 * component, compute a SHA1 hex digest of a file's contents, and derive a short numeric product ID
 * from text. They also save an icon to the temp folder and register existing image or icon files
 * with a builder as local file references. The helpers share no state, and each file-registering
 * helper returns null when its file does not exist.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Text;

using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;

using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceObject.DeviceDescriptionBuilder;



namespace _3S.ElreVia.Ethercat
{
    #region EthercatDeviceDescriptionConverter

    public partial class EthercatDeviceDescriptionConverter : IDeviceDescriptionConverter
    {
        private IBuilder3 CreateBuilder()
        {
            // The builder instance comes from the component manager singleton, looked up by the
            // builder GUID constant.
            return ComponentManager.Singleton.CreateInstance<IBuilder3>(GUID_DEVICEDESCRIPTIONBUILDER);
        }

        private IBuilderFileRef BuildDeviceImage(IBuilder builder, ETCDevice dev)
        {
            string stFile = "test";
            IBuilderFileRef fileRef = null;
            // A file reference is added only when a file exists at stFile; otherwise the method
            // returns null.
            if ((stFile != null) && System.IO.File.Exists(stFile))
                fileRef = builder.AddFileRef("", "local", FILEID_DEVICEIMAGE, stFile);
            return fileRef;
        }

        /// <summary>
        /// Get the hash of the file's contents
        /// Algorithm - SHA1
        /// </summary>
        private string SHA1StringHash(string strString)
        {
            SHA1CryptoServiceProvider hasher = new SHA1CryptoServiceProvider();

            string hash = string.Empty;
            string hex = string.Empty;

            using (System.IO.FileStream file = new System.IO.FileStream(strString, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read, 8192))
            {
                // The result is lowercase hex with two digits per byte, so a 20-byte SHA1 digest
                // gives a 40-character string.
                hasher.ComputeHash(file);
                foreach (byte theByte in hasher.Hash)
                {
                    hex = Convert.ToString(theByte, 16);

                    // Convert.ToString drops leading zeros, so byte 0x0a becomes "a" and is padded
                    // to "0a".
                    if (hex.Length == 1)
                    {
                        hex = "0" + hex;
                    }

                    hash += hex;
                }
            }

            return hash;
        }

        public static string genProductID(string input)
        {
            var sb = new StringBuilder(string.Empty);
            if (input != null)
            {
                for (var i = 0; i < input.Length; i++)
                {
                    // Each character's ASCII code is appended in decimal, so "AB" gives "6566"; a
                    // non-ASCII character encodes as '?' and appends 63.
                    sb.AppendFormat("{0}", Encoding.ASCII.GetBytes(input.Substring(i, 1))[0]);
                }
            }
            if (sb.Length > 5)
            {
                // Only the first digit and the last four are kept, so "ABC" gives "656667", which
                // becomes "66667". A null input returns an empty string.
                sb.Remove(1, sb.Length - 5);
            }
            return sb.ToString();
        }

        private string CreateDeviceIconFile(Icon icon, string stIcon)
        {
            string fileName = null;
            if (icon != null)
            {
                // GetTempPath ends with a directory separator, so plain concatenation forms the
                // path; an existing file with that name is overwritten.
                fileName = System.IO.Path.GetTempPath() + stIcon;
                System.IO.FileStream stream = System.IO.File.Open(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
                try
                {
                    icon.Save(stream);
                }
                catch
                {
                    // A failed save returns null, but the file created by Open stays in the temp
                    // folder.
                    fileName = null;
                }
                finally
                {
                    if (stream != null)
                        stream.Close();
                }
            }
            return fileName;
        }

        private IBuilderFileRef BuildDeviceIcon(IBuilder builder, string stFile, Boolean bModule, Boolean bSaftey)
        {
            IBuilderFileRef fileRef = null;
            if ((stFile != null) && System.IO.File.Exists(stFile))
            {
                // Suffixes are appended in a fixed order, so a safety module icon gets the id
                // FILEID_DEVICEICON + ".Module.Safety".
                string stFileID = FILEID_DEVICEICON;
                if (bModule)
                    stFileID += ".Module";
                if (bSaftey)
                    stFileID += ".Safety";
                fileRef = builder.AddFileRef("", "local", stFileID, stFile);
            }

            return fileRef;
        }
    }

    #endregion
}

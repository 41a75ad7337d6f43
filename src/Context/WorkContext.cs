/*
 * A process-wide context reached through Singleton. It holds a string-keyed settings dictionary, a
 * replaceable logger and a SHA-1 helper that turns text into a hex digest. The settings and the
 * logger are created on first read, and Reset swaps the settings for an empty dictionary.
 */
using System;
using System.Xml.Serialization;
using ObraTec.GenericPatterns;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace ObraTec.Context
{
    public class WorkContext
    {
        private WorkContext() { }
        public static WorkContext Instance
        {
            get
            {
                return Singleton<WorkContext>.Instance;
            }
        }

        private Dictionary<string, string> _ContextSettings;
        public Dictionary<string, string> ContextSettings
        {
            get
            {
                if (_ContextSettings == null)
                    _ContextSettings = new Dictionary<string, string>();
                return _ContextSettings;
            }

        }

        private ILogger _LogMgr;

        public ILogger LogMgr
        {
            get
            {
                // Setting LogMgr to null makes the next read fall back to DefaultLogger and call
                // WriteLog with the initialization message again.
                if (this._LogMgr == null)
                {
                    // Provide a default to the static reference.
                    this._LogMgr = DefaultLogger.Instance;
                    this._LogMgr.WriteLog("Logs Initialized", LogLevel.Info);
                }
                return this._LogMgr;
            }
            set
            {
                this._LogMgr = value;
            }
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of text with SHA-1 and returns the 20-byte digest as 40 uppercase
        /// hex characters. BitConverter writes pairs such as "AB-CD", and removing the dashes
        /// leaves "ABCD". A null text makes GetBytes throw ArgumentNullException.
        /// </summary>
        public string ComputeHASH(string text)
        {
            Encoding encoding = Encoding.UTF8;
            string output = string.Empty;
            Byte[] byteBuffer = encoding.GetBytes(text);
            using (var sha = new SHA1CryptoServiceProvider())
            {
                output = BitConverter.ToString(
                    sha.ComputeHash(byteBuffer)).Replace("-", string.Empty);
            }
            return output;
        }

        public void Reset()
        {
            // Callers that kept the old dictionary from ContextSettings still hold that old one;
            // only later reads of ContextSettings see the new empty dictionary.
            _ContextSettings = new Dictionary<string, string>();
        }


    }
}

// Stand-in for the vendor's cloud platform behind the server's web-service references. It runs
// in this process and keeps its data under <app folder>/cloud: uploaded documents, the SMS
// accounts with their balance, the messages sent, mobile room keys and confirmed orders.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;

namespace MELREVIO.Server.WebService
{
    internal static class LocalCloud
    {
        private static readonly object sync = new object();
        private static readonly Dictionary<string, MobileKey> mobileKeys = new Dictionary<string, MobileKey>();

        /// <summary>Folder holding the cloud's data.</summary>
        public static string Root
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cloud"); }
        }

        /// <summary>Stores an uploaded document and answers with result 0.</summary>
        public static string StoreUpload(string kind, string document)
        {
            string folder = Path.Combine(Root, "uploads", kind);
            lock (sync)
            {
                Directory.CreateDirectory(folder);
                string name = DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture) + "-" + Guid.NewGuid().ToString("N") + ".xml";
                File.WriteAllText(Path.Combine(folder, name), document ?? string.Empty, Encoding.UTF8);
            }
            return Results("0", "stored");
        }

        /// <summary>Marks a hotel's data for a fresh exchange; the next uploads rebuild it.</summary>
        public static string StartSwap(string kind, string hotelCode)
        {
            if (string.IsNullOrWhiteSpace(hotelCode))
            {
                return Results("1", "hotel code missing");
            }
            return StoreUpload(kind, "<swap><hotelCode>" + SecurityElement.Escape(hotelCode) + "</hotelCode></swap>");
        }

        /// <summary>The head-office code registered for a hotel's phone, or "1" when the hotel has not been uploaded yet.</summary>
        public static string HotelCodeForPhone(string tel)
        {
            string file = Path.Combine(Root, "hotel-codes.txt");
            lock (sync)
            {
                if (!string.IsNullOrWhiteSpace(tel) && File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length == 2 && parts[0] == tel)
                        {
                            return parts[1];
                        }
                    }
                }
            }
            return "1";
        }

        #region SMS gateway

        /// <summary>Opens (on first use) the hotel's SMS account and describes it.</summary>
        public static string SmsAccount(string request)
        {
            XmlNode sms = RequestNode(request);
            string hotelCode = Text(sms, "hotelCode");
            if (string.IsNullOrWhiteSpace(hotelCode))
            {
                return Results("1", "hotel code missing");
            }
            lock (sync)
            {
                int total = InitialSmsBalance();
                int amount = ReadBalance(hotelCode, total);
                return "<results><result>0</result><data><SMS>"
                       + "<id>" + SecurityElement.Escape(SmsAccountId(hotelCode)) + "</id>"
                       + "<msgAmount>" + amount + "</msgAmount>"
                       + "<msgTotal>" + total + "</msgTotal>"
                       + "<IsOpen>1</IsOpen>"
                       + "</SMS></data></results>";
            }
        }

        /// <summary>Records one message and takes it off the account's balance; errMsg 0 means sent.</summary>
        public static string SendSms(string request)
        {
            XmlNode sms = RequestNode(request);
            string id = Text(sms, "id");
            string hotelCode = Text(sms, "hotelCode");
            string phone = Text(sms, "phoneNumber");
            string content = Text(sms, "msgContent");
            if (string.IsNullOrWhiteSpace(hotelCode) || id != SmsAccountId(hotelCode))
            {
                return SendResult("unknown account");
            }
            if (string.IsNullOrWhiteSpace(phone) || string.IsNullOrEmpty(content))
            {
                return SendResult("phone number or content missing");
            }
            lock (sync)
            {
                int amount = ReadBalance(hotelCode, InitialSmsBalance());
                if (amount <= 0)
                {
                    return SendResult("balance exhausted");
                }
                string folder = Path.Combine(Root, "sms");
                Directory.CreateDirectory(folder);
                var line = new StringBuilder();
                line.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)).Append('\t')
                    .Append(hotelCode).Append('\t')
                    .Append(phone).Append('\t')
                    .Append(Text(sms, "msgType")).Append('\t')
                    .Append(Text(sms, "sendTime")).Append('\t')
                    .Append(content.Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' '));
                File.AppendAllText(Path.Combine(folder, "sent.log"), line + Environment.NewLine, Encoding.UTF8);
                WriteBalance(hotelCode, amount - 1);
            }
            return SendResult("0");
        }

        private static string SmsAccountId(string hotelCode)
        {
            return "SMS" + hotelCode;
        }

        /// <summary>Balance a new account starts with: appSettings "SmsBalance", else 100.</summary>
        private static int InitialSmsBalance()
        {
            int value;
            return int.TryParse(ConfigurationManager.AppSettings["SmsBalance"], out value) ? value : 100;
        }

        private static int ReadBalance(string hotelCode, int initial)
        {
            string file = BalanceFile(hotelCode);
            int value;
            if (File.Exists(file) && int.TryParse(File.ReadAllText(file).Trim(), out value))
            {
                return value;
            }
            WriteBalance(hotelCode, initial);
            return initial;
        }

        private static void WriteBalance(string hotelCode, int amount)
        {
            string file = BalanceFile(hotelCode);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, amount.ToString(CultureInfo.InvariantCulture));
        }

        private static string BalanceFile(string hotelCode)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                hotelCode = hotelCode.Replace(c, '_');
            }
            return Path.Combine(Root, "sms", hotelCode + ".balance");
        }

        private static string SendResult(string errMsg)
        {
            return "<results><result>" + (errMsg == "0" ? "0" : "1") + "</result><errMsg>" + SecurityElement.Escape(errMsg) + "</errMsg></results>";
        }

        #endregion

        #region Mobile room keys

        /// <summary>Gives the guest's phone a key to the room for the stay; "0" on success.</summary>
        public static string IssueKey(string phone, string roomNo, string hotelCode, string from, string to)
        {
            if (string.IsNullOrWhiteSpace(phone) || string.IsNullOrWhiteSpace(roomNo) || string.IsNullOrWhiteSpace(hotelCode))
            {
                return "1";
            }
            lock (sync)
            {
                mobileKeys[KeyOf(hotelCode, roomNo)] = new MobileKey { Phone = phone, From = from, To = to };
            }
            return "0";
        }

        /// <summary>Withdraws the phone's key to the room; "2" when that phone holds none.</summary>
        public static string WithdrawKey(string phone, string roomNo, string hotelCode)
        {
            lock (sync)
            {
                MobileKey key;
                string id = KeyOf(hotelCode, roomNo);
                if (!mobileKeys.TryGetValue(id, out key) || key.Phone != phone)
                {
                    return "2";
                }
                mobileKeys.Remove(id);
            }
            return "0";
        }

        /// <summary>Moves the phone's key from one room to another.</summary>
        public static string MoveKey(string phone, string fromRoom, string toRoom, string hotelCode, string from, string to)
        {
            lock (sync)
            {
                MobileKey key;
                if (!mobileKeys.TryGetValue(KeyOf(hotelCode, fromRoom), out key) || key.Phone != phone)
                {
                    return "2";
                }
                mobileKeys.Remove(KeyOf(hotelCode, fromRoom));
            }
            return IssueKey(phone, toRoom, hotelCode, from, to);
        }

        private static string KeyOf(string hotelCode, string roomNo)
        {
            return hotelCode + "|" + roomNo;
        }

        private class MobileKey
        {
            public string Phone;
            public string From;
            public string To;
        }

        #endregion

        /// <summary>Records that the hotel has confirmed an order taken on the platform.</summary>
        public static string ConfirmOrder(string orderNo, string state)
        {
            if (string.IsNullOrWhiteSpace(orderNo))
            {
                return "FAIL";
            }
            lock (sync)
            {
                Directory.CreateDirectory(Root);
                File.AppendAllText(Path.Combine(Root, "confirmed-orders.txt"), orderNo + "\t" + state + Environment.NewLine, Encoding.UTF8);
            }
            return "SUCCEES";
        }

        public static string Results(string result, string message)
        {
            return "<results><result>" + result + "</result><resultMessage>" + SecurityElement.Escape(message) + "</resultMessage></results>";
        }

        private static XmlNode RequestNode(string request)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(request);
            return doc.SelectSingleNode("//sms") ?? doc.DocumentElement;
        }

        private static string Text(XmlNode parent, string name)
        {
            XmlNode node = parent == null ? null : parent.SelectSingleNode(name);
            return node == null ? string.Empty : node.InnerText;
        }
    }
}

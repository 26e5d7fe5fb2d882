/*
 * Runs two background loops over shared static state. A heartbeat thread polls the remote service
 * every 30 seconds and sets IsInter. An upload thread runs every 10 seconds and, while IsInter is
 * true, reads pending THXmlUpdown records and sends each one through upload. upload chooses the
 * remote call from the record's XML, parses the reply into results and writes a new Flag back to
 * the record. IsInter starts as true, so uploads go ahead even if StartHearBeat is never called.
 */
using MELREVIO.Server.WebService;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.Common;
using System.Threading;
using System;
using System.Xml;

namespace MELREVIO.Server.Common
{
    public class XmlService
    {
        /// <summary>
        /// Only the heartbeat thread writes this, and the upload thread reads it between and during
        /// passes; one failed heartbeat makes it false, and the next reply of "0" makes it true
        /// again.
        /// </summary>
        public static bool IsInter = true;
        /// <summary>
        /// Both threads and every upload call share this single client instance.
        /// </summary>
        private static MelrevioServiceClient melrevioServiceClient = new MelrevioServiceClient();
        private static string _heartBeatMonResult = "";
        private static TimeSpan _timeSpan;
        private static Thread _heartBeat;
        private static int _timeOutCount = 0;
        private static int _otherTimeOutCount = 0;

        /// <summary>
        /// Each call starts a new thread, so calling this twice runs two heartbeat loops over the
        /// same static fields.
        /// </summary>
        public static void StartHearBeat()
        {
            _timeSpan = new TimeSpan(0, 0, 0, 30);
            _heartBeat = new Thread(HeartBeat);
            _heartBeat.Priority = ThreadPriority.Highest;
            _heartBeat.Name = "网络心跳线程";
            _heartBeat.Start();
        }

        /// <summary>
        /// Loops forever. A reply other than "0" leaves IsInter and both counters unchanged, while
        /// any exception counts as a failure.
        /// </summary>
        public static void HeartBeat()
        {
            while (true)
            {
                try
                {
                    _heartBeatMonResult = melrevioServiceClient.heartBeatMon();
                    if (_heartBeatMonResult == "0")
                    {
                        IsInter = true;
                        if (_timeOutCount > 0 || _otherTimeOutCount > 0)
                        {
                            IsInter = true;
                        }
                        _timeOutCount = 0;
                        _otherTimeOutCount = 0;
                        Console.WriteLine("心跳正常" + DateTime.Now);
                    }
                }
                catch (TimeoutException ete)
                {
                    Console.WriteLine(ete.Message);
                    // The threshold is one, so the first timeout already marks the link as down.
                    _timeOutCount++;
                    if (_timeOutCount >= 1)
                    {
                        IsInter = false;
                    }
                    Console.WriteLine("超时心跳" + DateTime.Now);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    _otherTimeOutCount++;
                    if (_otherTimeOutCount >= 1)
                    {
                        IsInter = false;
                    }
                    Console.WriteLine("异常心跳" + DateTime.Now);
                }
                Thread.Sleep(_timeSpan);
            }
        }
        #region  千里眼部分：
        private static TimeSpan _timeSpan_Qly;
        private static Thread _heartBeat_Qly;
        public static void StartHearBeat_Qly()
        {
            _timeSpan_Qly = new TimeSpan(0, 0, 0, 10);
            _heartBeat_Qly = new Thread(HeartBeat_Qly);
            _heartBeat_Qly.Name = "千里眼上传XML线程";
            _heartBeat_Qly.Priority = ThreadPriority.Normal;
            _heartBeat_Qly.Start();
        }

        /// <summary>
        /// Each pass queries records with Flags "0,2" and uploads them in order. IsInter is checked
        /// again before each item, so a heartbeat failure partway through a pass stops the
        /// remaining uploads. A failing item is logged and skipped.
        /// </summary>
        public static void HeartBeat_Qly()
        {
            while (true)
            {
                try
                {
                    if (IsInter)
                    {
                        IHXmlUpdownService tHXmlUpdownService = SpringContextHolder<IHXmlUpdownService>.GetObject("HotelService");
                        var Liststr = tHXmlUpdownService.SearchHXmlUpdown(new THXmlUpdown() { Flags = "0,2" });
                        if (Liststr.Count > 0)
                        {
                            foreach (var item in Liststr)
                            {
                                if (IsInter)
                                {
                                    try
                                    {
                                        upload(item);
                                        Console.WriteLine("自动qly--" + DateTime.Now);
                                    }
                                    catch (Exception itemEx)
                                    {
                                        Console.WriteLine(itemEx.Message);
                                    }
                                }
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    // After an outer failure the loop waits here and again at the end of the pass,
                    // so it pauses 20 seconds in total before retrying.
                    Thread.Sleep(_timeSpan_Qly);
                }

                Thread.Sleep(_timeSpan_Qly);
            }
        }
        /// <summary>
        /// Returns the raw reply XML for swapInint_New requests and the reply's result code for all
        /// others. Every exception is rethrown as a plain Exception that carries only the message.
        /// </summary>
        public static string upload(THXmlUpdown xmlonj)
        {
            IHXmlUpdownService tHXmlUpdownService = SpringContextHolder<IHXmlUpdownService>.GetObject("HotelService");
            try
            {
                string result = null;
                string xml_str = xmlonj.SXml;
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                // XML containing xmlns is never loaded, so the //obj lookup below finds nothing
                // and such records go to uploadIntegralRoomTarget with their text unchanged.
                if (!xml_str.Contains("xmlns"))
                {
                    doc.LoadXml(xml_str);
                }

                if (doc.SelectSingleNode("//obj") != null)
                {
                    // The name attribute of the first obj element chooses the path, and an obj
                    // without a name attribute throws here.
                    string methodName = doc.SelectSingleNode("//obj").Attributes["name"].Value.ToString();
                    if (methodName.Equals("swapInint_New"))
                    {
                        string hoteCode = string.Empty;
                        string type = string.Empty;
                        XmlNodeList ObjnodeList = doc.SelectNodes("//filed");
                        // Every filed element needs a title attribute or this lookup throws; when
                        // a title appears more than once, the last match wins.
                        foreach (XmlNode Objnode in ObjnodeList)
                        {
                            if (Objnode.Attributes["title"].Value.Equals("melrevio_hotelCode"))
                            {
                                hoteCode = Objnode.InnerText;
                            }
                            if (Objnode.Attributes["title"].Value.Equals("melrevio_inintype"))
                            {
                                type = Objnode.InnerText;
                            }
                        }
                        string ret = string.Empty;
                        // Any type other than "0", including the empty string left when the field
                        // is absent, goes to initBusinessSwapData.
                        if (type.Equals("0"))
                        {
                            ret = melrevioServiceClient.initSwapData_new(hoteCode);
                        }
                        else
                        {
                            ret = melrevioServiceClient.initBusinessSwapData(hoteCode);
                        }

                        results RES = DeserializeXML<results>(ret);
                        // Only results "0" and "2" change the record here, to flags 1 and 2; any
                        // other result leaves its flag as it was, unlike the path below, which
                        // sets 3.
                        if ("0".Equals(RES.result))
                        {
                            tHXmlUpdownService.UpdateHXmlUpdown(new THXmlUpdown() { Id = xmlonj.Id, Flag = 1 });
                        }
                        if ("2".Equals(RES.result))
                        {
                            tHXmlUpdownService.UpdateHXmlUpdown(new THXmlUpdown() { Id = xmlonj.Id, Flag = 2 });
                        }

                        return ret;

                    }
                    result = melrevioServiceClient.upload(xml_str);
                }
                else
                {
                    // A separate client is created and closed for each of these uploads, unlike
                    // the shared client used above.
                    MELREVIO.Server.Common.NewMelrevioService.NewMelrevioServiceClient scServiceClient = new Common.NewMelrevioService.NewMelrevioServiceClient();
                    result = scServiceClient.uploadIntegralRoomTarget(xml_str);
                    scServiceClient.Close();
                }
                results res = DeserializeXML<results>(result);
                // Result "0" sets flag 1, "2" sets flag 2 and anything else sets flag 3; for
                // example, a reply with result "5" marks the record 3, a value the "0,2" query
                // does not ask for.
                if ("0".Equals(res.result))
                {
                    tHXmlUpdownService.UpdateHXmlUpdown(new THXmlUpdown() { Id = xmlonj.Id, Flag = 1 });
                }
                else
                {
                    if("2".Equals(res.result))
                    {
                        // The flag-2 write is skipped when the record already holds 2, so repeated
                        // "2" replies do not rewrite it.
                        if (2 != xmlonj.Flag ||xmlonj.Flag==null)
                        {
                            tHXmlUpdownService.UpdateHXmlUpdown(new THXmlUpdown() { Id = xmlonj.Id, Flag = 2 });
                        }

                    }
                    else
                    {
                        tHXmlUpdownService.UpdateHXmlUpdown(new THXmlUpdown() { Id = xmlonj.Id, Flag = 3 });
                    }
                   
                }

                return res.result;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        private static T DeserializeXML<T>(string xmlObj)
        {
            // XmlSerializer expects a root element named after the type, so replies must have a
            // results root; otherwise Deserialize throws, and upload rethrows that exception.
            System.Xml.Serialization.XmlSerializer xmldes = new System.Xml.Serialization.XmlSerializer(typeof(T));
            using (System.IO.StringReader sr = new System.IO.StringReader(xmlObj))
            {
                return (T)xmldes.Deserialize(sr);
            }
        }
        #endregion
    }
}

/*
 * Adds more operations to the partial ICreateQueueServcie contract: a bool check on a handset
 * string, a parameterless member queue call, two TSInfo lookups and parsing of a result XML string
 * into key/value pairs.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using MELREVIO.Server.Core;
using MELREVIO.Server.Models.Sms;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Common;
using BusinessDataAccessFacade;
using MELREVIO.Server.Core.Dao;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Service.Jobs;
using MELREVIO.Server.Service.Jobs.Impl;
using System.Reflection;
using Quartz;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.WebService;
using System.Xml;
using System.Text.RegularExpressions;
using log4net;
using System.ServiceModel;
using MELREVIO.Server.Service.Sms.Impl;

namespace MELREVIO.Server.Service.Sms
{
    public partial interface ICreateQueueServcie
    {
        [OperationContract]
        bool IsHandset(string str_handset);

        [OperationContract]
        void CreateMemberBirQueue();

        [OperationContract]
        TSInfo GetSmsInfo();

        /// <summary>
        /// Unlike GetSmsInfo, this lookup takes the hotel explicitly instead of taking no argument.
        /// </summary>
        [OperationContract]
        TSInfo GetSmsId(THHotel thhotel);

        /// <summary>
        /// The dictionary crosses the wire as a serialized collection of key/value pairs.
        /// </summary>
        [OperationContract]
        Dictionary<string, string> ResoveResultXmlString(string xml);
    }
}

/*
 * Contributes three operations to the partial IHotelService contract: one taking a THHotel and
 * returning a string, one storing a byte array under a table, object id and attribute, and a
 * parameterless bool query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.User;
using System.Threading;
using MELREVIO.Server.Service.Common;
using XmlHelp = MELREVIO.Server.Service.Common.XmlHelp;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Service.Check;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.NewModel.ApiPolice;
using MELREVIO.Server.NewModel.ThirdMember;
using MELREVIO.Server.Common.Utils.Ring;
using MELREVIO.Server.Service.Common.RepNewDao;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        [OperationContract]
        string UpdateorAddHHotel(THHotel obj);

        /// <summary>
        /// The whole array travels inside one message, so the binding's received-message size quota
        /// limits it. SearchBlobFile takes the same tableName, objectId and attribute keys.
        /// </summary>
        [OperationContract]
        bool SaveBlobFile(string tableName, long objectId, string attribute, byte[] stream);

        /// <summary>
        /// Takes no arguments, so its answer can depend only on server-side state.
        /// </summary>
        [OperationContract]
        bool IsLinkHotelVesion();
    }
}

/*
 * Adds SaveRichHAccounts to IHAccounts. It takes a THAccounts plus two strings, flag and info, and
 * returns a string. Because flag and info are plain strings, the contract does not restrict their
 * values, and whatever the caller sends reaches the implementation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Common;
using MELREVIO.Server.Business.Hotel.Interface;
using MELREVIO.Server.Business.Hotel.Impl;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Business.XML;
using MELREVIO.Server.Business.XML.Impl;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Business.Depot.Interface;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Core.Common.Utils;
using BusinessDataAccessFacade;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHAccounts
    {
        [OperationContract]
        string SaveRichHAccounts(THAccounts hAccounts, string flag, string info);
    }
}

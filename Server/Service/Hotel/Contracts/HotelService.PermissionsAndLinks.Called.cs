/*
 * Adds one IHLinkService search operation that takes a THLink and returns a list of THLink
 * objects.
 */
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Common;
using MELREVIO.Server.Business.Hotel.Impl;
using System.Collections;
using System.Collections.Generic;
using MELREVIO.Server.Models.User;
using System.IO;
using System.Linq;
using System;
using System.ServiceModel;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHLinkService
    {
        [OperationContract]
        List<THLink> SearchHLink(THLink hLink);
    }
}

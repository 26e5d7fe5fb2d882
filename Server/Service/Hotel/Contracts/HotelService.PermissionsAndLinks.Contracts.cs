/*
 * Declares the WCF operations that six partial service contracts expose over THRolePerm,
 * THUserRole, THPermission, THLink and THUpdateLog records, plus one IHotelService call that takes
 * a hotel code and a THHotel. The role-permission, user-role, permission and link contracts share
 * one shape: a search that returns typed entities, a query that returns rows as Hashtable lists,
 * save and update calls that return Boolean, and delete and update-or-add calls that return
 * String. Each interface is partial, so these members merge with any other parts of the same name
 * into one contract, and every operation name must stay unique across all of those parts.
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
    public partial interface IRolePermService
    {
        [OperationContract]
        List<THRolePerm> SearchHRolePerm(THRolePerm hRolePerm);

        /// <summary>
        /// Returns each row as a Hashtable instead of a typed THRolePerm, so callers read values by
        /// key and cast them from object.
        /// </summary>
        [OperationContract]
        IList<Hashtable> QueryHRolePerm(THRolePerm hRolePerm);

        [OperationContract]
        Boolean SaveHRolePerm(THRolePerm hRolePerm);

        [OperationContract]
        Boolean UpdateHRolePerm(THRolePerm hRolePerm);

        /// <summary>
        /// Delete reports its outcome as a String, unlike save and update, so a caller cannot test
        /// the result as a flag.
        /// </summary>
        [OperationContract]
        String DeleteHRolePerm(THRolePerm hRolePerm);

        [OperationContract]
        String UpdateorAddHRolePerm(THRolePerm obj);
    }

    public partial interface IUserRoleService
    {
        [OperationContract]
        List<THUserRole> SearchHUserRole(THUserRole hUserRole);

        [OperationContract]
        IList<Hashtable> QueryHUserRole(THUserRole hUserRole);

        [OperationContract]
        Boolean SaveHUserRole(THUserRole hUserRole);

        [OperationContract]
        Boolean UpdateHUserRole(THUserRole hUserRole);

        [OperationContract]
        String DeleteHUserRole(THUserRole hUserRole);

        [OperationContract]
        String UpdateorAddHUserRole(THUserRole obj);
    }

    public partial interface IPermissionService
    {
        [OperationContract]
        List<THPermission> SearchHPermission(THPermission hPermission);

        [OperationContract]
        IList<Hashtable> QueryHPermission(THPermission hPermission);

        [OperationContract]
        Boolean SaveHPermission(THPermission hPermission);

        [OperationContract]
        Boolean UpdateHPermission(THPermission hPermission);

        [OperationContract]
        String DeleteHPermission(THPermission hPermission);

        [OperationContract]
        String UpdateorAddHPermission(THPermission obj);
    }

    public partial interface IHotelService
    {
        /// <summary>
        /// Declared void but not marked one-way, so the caller still waits until the service
        /// finishes and receives any fault it raises.
        /// </summary>
        [OperationContract]
        void AddInintDataNewHotel(String u_hotelcode,THHotel obj);
    }

    public partial interface IHLinkService
    {
        [OperationContract]
        List<THLink> SearchHLink_server(THLink hLink);

        [OperationContract]
        IList<Hashtable> QueryHLink(THLink hLink);

        [OperationContract]
        Boolean SaveHLink(THLink hLink);

        [OperationContract]
        Boolean UpdateHLink(THLink hLink);

        /// <summary>
        /// UpdateHLink, UpdateHLink_server and UpdateHlink_servers all take one THLink and return
        /// Boolean, but WCF dispatches by exact operation name, so each is a separate operation and
        /// a client reaches only the one it names.
        /// </summary>
        [OperationContract]
        Boolean UpdateHLink_server(THLink hLink);

        [OperationContract]
        Boolean UpdateHlink_servers(THLink hLink);

        [OperationContract]
        String DeleteHLink(THLink hLink);

        [OperationContract]
        String UpdateorAddHLink(THLink obj);
    }

    public partial interface IUpdateLogService
    {
        [OperationContract]
        List<THUpdateLog> SearchHUpdateLog(THUpdateLog hUpdateLog);

        [OperationContract]
        IList<Hashtable> QueryHUpdateLog(THUpdateLog hUpdateLog);
    }
}

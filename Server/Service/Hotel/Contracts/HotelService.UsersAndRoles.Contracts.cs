/*
 * Declares operations for departments, employees, users, user-hotel links and roles, each on its
 * own WCF contract implemented by HotelService. The employee, user, user-hotel and role contracts
 * share one pattern. Each has a typed search that returns entities and a query that returns
 * Hashtable rows. Save and update return a bool, while delete and UpdateorAdd return a string.
 * Departments expose only delete and UpdateorAdd here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Service.Common;
using System.ServiceModel;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IDeptService
    {
        /// <summary>
        /// Delete operations throughout these contracts return a string rather than a bool.
        /// </summary>
        [OperationContract]
        string DeleteHDept(THDept hDept);

        [OperationContract]
        string UpdateorAddHDept(THDept obj);
    }

    public partial interface IEmplService
    {
        [OperationContract]
        List<THEmpl> SearchHEmpl(THEmpl hEmpl);

        [OperationContract]
        IList<Hashtable> QueryHEmpl(THEmpl hEmpl);

        [OperationContract]
        bool SaveHEmpl(THEmpl hEmpl);

        [OperationContract]
        bool UpdateHEmpl(THEmpl hEmpl);

        [OperationContract]
        string DeleteHEmpl(THEmpl hEmpl);

        [OperationContract]
        string UpdateorAddHEmpl(THEmpl obj);
    }

    public partial interface IUserService
    {
        [OperationContract]
        List<THUser> SearchHUser(THUser hUser);

        [OperationContract]
        IList<Hashtable> QueryHUser(THUser hUser);

        [OperationContract]
        bool SaveHUser(THUser hUser);

        [OperationContract]
        bool UpdateHUser(THUser hUser);

        /// <summary>
        /// A second update operation beside UpdateHUser with the same parameter. WCF does not allow
        /// two operations with one name in a contract, so the two differ by name only.
        /// </summary>
        [OperationContract]
        bool UpdateHUser_server(THUser hUser);

        [OperationContract]
        string DeleteHUser(THUser hUser);

        /// <summary>
        /// UpdateorAdd takes the entity as obj and returns a string, separate from the
        /// bool-returning save and update.
        /// </summary>
        [OperationContract]
        string UpdateorAddHUser(THUser obj);
    }

    public partial interface IUserHotelService
    {
        [OperationContract]
        List<THUserHotel> SearchHUserHotel(THUserHotel hUserHotel);

        [OperationContract]
        IList<Hashtable> QueryHUserHotel(THUserHotel hUserHotel);

        [OperationContract]
        bool SaveHUserHotel(THUserHotel hUserHotel);

        [OperationContract]
        bool UpdateHUserHotel(THUserHotel hUserHotel);

        [OperationContract]
        string DeleteHUserHotel(THUserHotel hUserHotel);

        [OperationContract]
        string UpdateorAddHUserHotel(THUserHotel obj);
    }

    public partial interface IRoleService
    {
        [OperationContract]
        List<THRole> SearchHRole(THRole hRole);

        [OperationContract]
        IList<Hashtable> QueryHRole(THRole hRole);

        [OperationContract]
        bool SaveHRole(THRole hRole);

        [OperationContract]
        bool UpdateHRole(THRole hRole);

        [OperationContract]
        string DeleteHRole(THRole hRole);

        [OperationContract]
        string UpdateorAddHRole(THRole obj);
    }
}

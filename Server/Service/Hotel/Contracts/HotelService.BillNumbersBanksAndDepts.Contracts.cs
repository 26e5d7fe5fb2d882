/*
 * Declares WCF contracts for bill-number maintenance, bill relations, print history, bank
 * accounts, invoice records and departments, and adds three operations to IHotelService. Most of
 * these interfaces follow one pattern: Search returns a typed List, Query returns an IList of
 * Hashtable rows, Save and Update return bool, and Delete returns string. SaveBillPrintInfo takes
 * a THPrintHistory together with a list of THBillRelated in one call, which links the
 * print-history and bill-related records of the contracts below.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.ServiceModel.Web;
using System.ServiceModel;
using MELREVIO.Server.Service.Common;
using log4net;
using System.Transactions;
using log4net.Config;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Business;
using System.Collections;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Models.Sweep;
using MELREVIO.Server.Service.Hotel.Inteface;
using MELREVIO.Server.Service.HelpClass;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.NewModel.Hotel.AriaFilterModel;
using Quartz;
using MELREVIO.Server.NewModel.Login;
using MELREVIO.Server.Service.Factory;
using BusinessDataAccessFacade;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        /// <summary>
        /// All three inputs arrive as strings, and the result is a single BreakFastPrintMode.
        /// </summary>
        [OperationContract]
        BreakFastPrintMode GetBreakFastDateSource(string id, string breakFastId, string hotelCode);

        /// <summary>
        /// The print record and its related bill records travel in one request, so a caller can
        /// send them together instead of through the separate SaveHPrintHistory and
        /// SaveHBillRelated operations.
        /// </summary>
        [OperationContract]
        bool SaveBillPrintInfo(THPrintHistory hPrintHistory, List<THBillRelated> hBillRelatedList);

        /// <summary>
        /// Takes a THInvoiceRecords and returns one Hashtable rather than a list of rows.
        /// </summary>
        [OperationContract]
        Hashtable GetHInvoiecAggregated(THInvoiceRecords thInvoiceRecords);
    }

    public partial interface IHBillNoMaintenanceService
    {
        [OperationContract]
        List<THBillNoMaintenance> SearchHBillNoMaintenance(THBillNoMaintenance hBillNoMaintenance);

        [OperationContract]
        IList<Hashtable> QueryHBillNoMaintenance(THBillNoMaintenance hBillNoMaintenance);

        [OperationContract]
        bool SaveHBillNoMaintenance(THBillNoMaintenance hBillNoMaintenance);

        [OperationContract]
        bool UpdateHBillNoMaintenance(THBillNoMaintenance hBillNoMaintenance);

        /// <summary>
        /// Returns a string, unlike the bool returned by Save and Update on this contract, so
        /// callers read the outcome as text.
        /// </summary>
        [OperationContract]
        string DeleteHBillNoMaintenance(THBillNoMaintenance hBillNoMaintenance);
    }

    public partial interface IHBillRelatedService
    {
        [OperationContract]
        List<THBillRelated> SearchHBillRelated(THBillRelated hBillRelated);

        [OperationContract]
        IList<Hashtable> QueryHBillRelated(THBillRelated hBillRelated);

        [OperationContract]
        bool SaveHBillRelated(THBillRelated hBillRelated);

        [OperationContract]
        bool UpdateHBillRelated(THBillRelated hBillRelated);

        /// <summary>
        /// Follows the same pattern as DeleteHBillNoMaintenance: Save and Update report a bool, and
        /// Delete reports a string.
        /// </summary>
        [OperationContract]
        string DeleteHBillRelated(THBillRelated hBillRelated);
    }

    public partial interface IHPrintHistoryService
    {
        [OperationContract]
        List<THPrintHistory> SearchHPrintHistory(THPrintHistory hPrintHistory);

        [OperationContract]
        IList<Hashtable> QueryHPrintHistory(THPrintHistory hPrintHistory);

        [OperationContract]
        bool SaveHPrintHistory(THPrintHistory hPrintHistory);

        [OperationContract]
        bool UpdateHPrintHistory(THPrintHistory hPrintHistory);

        /// <summary>
        /// Follows the same Save, Update and Delete return pattern as the two contracts above.
        /// </summary>
        [OperationContract]
        string DeleteHPrintHistory(THPrintHistory hPrintHistory);
    }

    public partial interface IBankAccountService
    {
        [OperationContract]
        IList<Hashtable> QueryHBankAccount(THBankAccount hBankAccount);

        [OperationContract]
        List<THBankAccount> SearchHBankAccount(THBankAccount hBankAccount);

        /// <summary>
        /// The bank-account writes take a TWUnitAccount alongside the THBankAccount, so callers
        /// must supply both objects.
        /// </summary>
        [OperationContract]
        bool SaveHBankAccount(THBankAccount hBankAccount, TWUnitAccount wUnitAccount);

        [OperationContract]
        bool UpdateHBankAccount(THBankAccount hBankAccount, TWUnitAccount wUnitAccount);

        /// <summary>
        /// Returns a bool, unlike the Delete operations on the other contracts in this file, which
        /// return a string.
        /// </summary>
        [OperationContract]
        bool DeleteHBankAccount(THBankAccount hBankAccount);

        /// <summary>
        /// Takes the same two inputs as SaveHBankAccount and UpdateHBankAccount but returns a
        /// string instead of a bool.
        /// </summary>
        [OperationContract]
        string UpdateorAddHBankAccount(THBankAccount hBankAccount, TWUnitAccount wUnitAccount);
    }

    public partial interface IHInvoiceRecordsService
    {
        [OperationContract]
        bool SaveHInvoiceRecords(THInvoiceRecords hInvoiceRecords);

        /// <summary>
        /// The only paged operation in this file. Unlike the Hashtable pages elsewhere, it returns
        /// typed THInvoiceRecords inside the Page.
        /// </summary>
        [OperationContract]
        Page<THInvoiceRecords> SearchHInvoiceRecords(THInvoiceRecords thInvoiceRecords, PageUtil pageUtil);

        [OperationContract]
        bool DeleteHInvoiceRecords(THInvoiceRecords hInvoiceRecords);
    }

    public partial interface IDeptService
    {
        [OperationContract]
        List<THDept> SearchHDept(THDept hDept);

        [OperationContract]
        IList<Hashtable> QueryHDept(THDept hDept);

        /// <summary>
        /// The department writes return bool, the same as the bank-account, bill and print
        /// contracts above.
        /// </summary>
        [OperationContract]
        bool SaveHDept(THDept hDept);

        [OperationContract]
        bool UpdateHDept(THDept hDept);
    }
}

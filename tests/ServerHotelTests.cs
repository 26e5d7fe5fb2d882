/*
 * Integration tests drive the hotel and user services directly against the database, without a
 * host, from inside a faked WCF operation context. ServerCall fills the service registry by
 * reflection and opens an OperationContextScope whose incoming message may carry a sessionId
 * header, so a service sees the call as coming from a signed-in client. Admin() signs admin in
 * once per run and reuses that session for later calls. Each test instance draws fresh user and
 * role codes, seeds rows under them, calls a service method and checks the stored result. Dispose
 * then deletes rows keyed on those codes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.Service.Hotel.Impl;
using MELREVIO.Server.Service.User.Impl;
using Xunit;
using Constants = MELREVIO.Server.Common.Constants;

namespace MELREVIO.Tests
{
    using THHotel = MELREVIO.Server.Models.Hotel.THHotel;
    using THUser = MELREVIO.Server.Models.Hotel.THUser;

    /// <summary>
    /// A call as the host makes it: the registry filled as at start, and an operation context whose
    /// request carries the signed-in client's sessionId header (admin of the seed hotel).
    /// </summary>
    internal sealed class ServerCall : IDisposable
    {
        /// <summary>
        /// The seed hotel's code: admin's own hotel, and the HotelCode the tests give users, roles
        /// and settlements.
        /// </summary>
        public const string Hotel = "H0001";
        /// <summary>
        /// Lock object for Admin(), so that parallel test classes share one admin sign-in instead
        /// of racing to create it.
        /// </summary>
        private static readonly object sync = new object();
        /// <summary>
        /// The admin session id, kept for the rest of the run once set; it stays null until a
        /// sign-in has succeeded.
        /// </summary>
        private static string sessionId;
        /// <summary>
        /// The scope that makes the faked context current; it is opened in the constructor and
        /// closed in Dispose.
        /// </summary>
        private readonly OperationContextScope scope;

        /// <summary>The names the host registers at start (Server/Host Program.RegistryNames).</summary>
        private static readonly string[] RegistryNames =
        {
            "HotelService", "UserService", "RoomService", "MemberService", "WWarehouseService", "AutoChargingService",
            "CreateSmsQueue", "GenerateBusinessReptSer", "RegisterCodeService", "ApiPoliceTypeComm",
            "HAccountsBusiness", "HBusinessBusiness", "HCheckinAnalysisByRoomtypeBusiness", "HEventMainBusiness",
            "HEventPointExchRoomLogBusiness", "HHotelBusiness", "HLinkBusiness", "HShiftBusiness", "HStandardBusiness",
            "HSysConstantBusiness", "HUpdateLogBusiness", "HXmlUpdownBusiness", "LogBusiness", "MPointLogBusiness",
            "RRepairPlanBusiness", "RRoomBusiness", "RRoomStateLogBusiness", "RRoomTypeBusiness", "SerialNoBusiness",
            "UGuestBusiness", "UHistoryOrderBusiness", "UMedRakeBackBusiness", "UMediBusiness", "UMemberBusiness",
            "UMemberTypeBusiness", "UOrderBusiness", "UOrderRelaBusiness", "UProjectRelaBusiness",
            "UProtocolPriceBusiness", "UProtocolUnitBusiness", "UReserveBusiness", "UReserveRoomBusiness",
            "URoomPriceBusiness", "UTeamBusiness"
        };

        /// <summary>
        /// A null session builds a request with no sessionId header, which is how a caller that has
        /// not signed in looks.
        /// </summary>
        private ServerCall(string session)
        {
            // An empty SOAP 1.1 message with action "test"; only its headers matter here.
            Message request = Message.CreateMessage(MessageVersion.Soap11, "test");
            if (session != null)
            {
                // The header name and namespace are what the services read the caller's session
                // from.
                request.Headers.Add(MessageHeader.CreateHeader("sessionId", "http://hotelservice.example", session));
            }
            // GetUninitializedObject creates the context without running any constructor, so no
            // channel or host is needed.
            OperationContext context = (OperationContext)FormatterServices.GetUninitializedObject(typeof(OperationContext));
            // The incoming message sits in a private field, looked up by one name and then the
            // other, and set by reflection.
            FieldInfo incoming = typeof(OperationContext).GetField("incoming_message", BindingFlags.Instance | BindingFlags.NonPublic)
                ?? typeof(OperationContext).GetField("request", BindingFlags.Instance | BindingFlags.NonPublic);
            incoming.SetValue(context, request);
            // OperationContextScope makes this context OperationContext.Current until the scope is
            // disposed.
            scope = new OperationContextScope(context);
        }

        /// <summary>A call without a session, as the login itself is made.</summary>
        public static ServerCall Anonymous()
        {
            // Register comes before the scope, so services that look up registry entries find
            // them.
            Register();
            return new ServerCall(null);
        }

        /// <summary>A call by admin, signed in once per test run through UserService.VerifySuccess.</summary>
        public static ServerCall Admin()
        {
            // The whole check-and-sign-in runs under the lock, so two callers cannot both see a
            // null sessionId.
            lock (sync)
            {
                Register();
                if (sessionId == null)
                {
                    // Next(99999999) returns 0 to 99999998, so the id lies between 900000000 and
                    // 999999998, e.g. 900000000 + 12345 gives "900012345".
                    string id = (900000000 + new Random().Next(99999999)).ToString();
                    // The sign-in runs in its own anonymous scope, closed before the admin scope
                    // opens, as a login carries no session.
                    using (new ServerCall(null))
                    {
                        THUser user = new UserService().VerifySuccess(id, "admin", "admin");
                        // If sign-in fails, the assert throws before sessionId is set, so the next
                        // Admin() call tries again.
                        Assert.NotNull(user);
                    }
                    // Cached only after VerifySuccess has returned a user for this id.
                    sessionId = id;
                }
                return new ServerCall(sessionId);
            }
        }

        private static void Register()
        {
            // Registry classes are looked for in the services assembly and the data-access
            // assembly.
            Assembly[] assemblies = { typeof(HotelService).Assembly, typeof(BusinessDataAccessFacade.BusinessFacade).Assembly };
            foreach (string name in RegistryNames)
            {
                // The first type whose simple name matches and has a public parameterless
                // constructor; a name with no such type is skipped.
                Type type = assemblies.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name && t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);
                if (type != null)
                {
                    // An existing entry is kept: only a lookup that throws
                    // InvalidOperationException leads to a new instance being registered, so
                    // repeated calls do not replace objects.
                    try { SpringContextHolder<object>.GetObject(name); }
                    catch (InvalidOperationException) { SpringContextHolder.Register(name, Activator.CreateInstance(type)); }
                }
            }
        }

        /// <summary>A call by a user who has signed in with the given session.</summary>
        public static ServerCall Session(string session)
        {
            Register();
            return new ServerCall(session);
        }

        /// <summary>A code no other run uses.</summary>
        public static string NewCode(string prefix)
        {
            // Six hex digits of a new GUID in upper case after the prefix, e.g. "U" gives
            // "U3FA2C1".
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
        }

        public static void Sql(string sql, params object[] args)
        {
            Dictionary<string, object> named = new Dictionary<string, object>();
            for (int i = 0; i < args.Length; i++)
            {
                // Dictionary.Add would throw on a duplicate key, but "@p" plus a distinct index
                // never repeats.
                named.Add("@p" + i, args[i]);
            }
            DataMapper.Execute(sql, named);
        }

        public void Dispose()
        {
            // Closing the scope puts back whatever context was current before it.
            scope.Dispose();
        }
    }

    /// <summary>Hotel, users, rights and settings jobs, called on the service classes against MariaDB.</summary>
    public class ServerHotelTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own user id,
        /// lower-cased, e.g. "u3fa2c1".
        /// </summary>
        private readonly string user = ServerCall.NewCode("U").ToLowerInvariant();
        /// <summary>
        /// Role code like "JS4B07E9"; it also serves as the code of the other entities a test seeds
        /// (hotel, department, link, member and so on).
        /// </summary>
        private readonly string role = ServerCall.NewCode("JS");

        /// <summary>
        /// xUnit calls Dispose after each test, even a failing one, and it removes rows keyed on
        /// this instance's codes.
        /// </summary>
        public void Dispose()
        {
            // The second user, user + "b", is created only by UsersGivenARoleSignInWithItsRights,
            // but it is removed here in every test.
            ServerCall.Sql("delete from t_h_user where user_id in (@p0, @p1)", user, user + "b");
            ServerCall.Sql("delete from t_h_user_hotel where user_id in (@p0, @p1)", user, user + "b");
            ServerCall.Sql("delete from t_h_user_role where role_code = @p0", role);
            ServerCall.Sql("delete from t_h_role where role_code = @p0", role);
            ServerCall.Sql("delete from t_h_role_perm where role_code = @p0", role);
            // Accounts posted by the test user, such as the one in UserWhoPostedAccountsIsKept.
            ServerCall.Sql("delete from t_h_accounts where creater = @p0", user);
            ServerCall.Sql("delete from t_h_dept where dept_name = @p0", "部门" + role);
            ServerCall.Sql("delete from t_h_empl where empl_name = @p0", "职位" + role);
            ServerCall.Sql("delete from t_h_bank_account where account_no = @p0", role);
            ServerCall.Sql("delete from t_w_unit_account where code = @p0", role);
            // The settlement code and the accounts booked against it share the "YW-JS-ZDY-" prefix
            // used in PayMethodTakenInPaymentIsKept.
            ServerCall.Sql("delete from t_h_settlement where code = @p0", "YW-JS-ZDY-" + role);
            ServerCall.Sql("delete from t_h_accounts where business_type = @p0", "YW-JS-ZDY-" + role);
            ServerCall.Sql("delete from t_h_hotel where hotel_code = @p0", role);
            ServerCall.Sql("delete from t_u_reserve where hotelcode = @p0", role);
            ServerCall.Sql("delete from t_h_xml_updown where hotelcode = @p0", role);
            ServerCall.Sql("delete from t_h_event_room_price where room_type_code = @p0", "RT" + role);
            ServerCall.Sql("delete from t_h_event_main where event_name = @p0", "活动" + role);
            ServerCall.Sql("delete from t_h_standard where hotel_code = @p0", role);
            ServerCall.Sql("delete from t_u_member_type where hotel_code = @p0", role);
            ServerCall.Sql("delete from t_u_member where acc_no = @p0", role);
            ServerCall.Sql("delete from t_u_guest where archives_no = @p0", role);
            ServerCall.Sql("delete from t_h_event_point_exch_room_log where hotel_code = @p0", role);
            ServerCall.Sql("delete from t_h_unit_account where hotel_code = @p0", role);
            ServerCall.Sql("delete from t_h_link where link_code = @p0", role);
            ServerCall.Sql("delete from t_r_room_type where hotel_code = @p0", role);
            ServerCall.Sql("delete from t_r_room where hotel_code = @p0", role);
            ServerCall.Sql("delete from t_u_protocol_price where hotel_code = @p0", role);
        }

        private static int? RoleRowId(Hashtable row)
        {
            // A row whose "id" is null gives a null Id; otherwise the stored value is converted to
            // int.
            return row["id"] == null ? (int?)null : Convert.ToInt32(row["id"]);
        }

        private static THUser NewUser(string userId)
        {
            // The password is "pw" + userId, which is what the sign-in steps later in the tests
            // pass to VerifySuccess.
            return new THUser { UserId = userId, Name = "前台" + userId, Password = "pw" + userId, HotelCode = ServerCall.Hotel, Forbidden = 0, IsLink = 0 };
        }

        [Fact]
        public void AdminSignsInWithAllRightsAndAWrongPasswordIsRefused()
        {
            using (ServerCall.Anonymous())
            {
                UserService service = new UserService();
                // Same session-id range as Admin(), but fixed, so this sign-in and the
                // MoveSessionId call below use the same id.
                THUser admin = service.VerifySuccess("912345678", "admin", "admin");
                Assert.NotNull(admin);
                Assert.Equal(ServerCall.Hotel, admin.HotelCode);
                Assert.Contains(admin.HHotels, h => h.HotelCode == ServerCall.Hotel);
                // Admin's distinct permission codes must number exactly the rows of
                // t_h_permission; both counts are compared as strings.
                Assert.Equal(DataMapper.Scalar("select count(*) from t_h_permission").ToString(), admin.RolePerms.Select(p => p.PermCode).Distinct().Count().ToString());
                // The same user name with a wrong password yields null, not an exception.
                Assert.Null(service.VerifySuccess("912345679", "admin", "wrong"));
                // Passes the id used in the sign-in above back to MoveSessionId.
                service.MoveSessionId("912345678");
            }
        }

        /// <summary>A role of the hotel holding one right, as installed roles are.</summary>
        private void AddRole()
        {
            // Inserted straight through DataMapper into the seed hotel, not through the service.
            DataMapper.Insert(new THRole { RoleCode = role, RoleName = "角色" + role, HotelCode = ServerCall.Hotel, IsLinkRole = 0 });
            // The role's one right; UsersGivenARoleSignInWithItsRights expects exactly this code
            // after sign-in.
            DataMapper.Insert(new THRolePerm { RoleCode = role, PermCode = "TSQX0002", HotelCode = ServerCall.Hotel });
        }

        [Fact]
        public void UsersGivenARoleSignInWithItsRights()
        {
            AddRole();
            string second = user + "b";
            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();
                // The first add succeeds; the same user id added again returns ERROR2 and does not
                // create a second row.
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddHUser(NewUser(user)));
                Assert.Equal(Constants.ERROR2, service.UpdateorAddHUser(NewUser(user)));
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddHUser(NewUser(second)));

                // as the user screen saves a ticked role: the role row's id goes along
                foreach (string userId in new[] { user, second })
                {
                    // Single requires exactly one row in the result to carry this test's role
                    // code.
                    Hashtable row = service.SearchHRoleAndUserRole(new THRole(), new THUserRole { UserId = userId }).Single(r => (string)r["role_code"] == role);
                    // The Id is taken from that row, as the user screen sends it.
                    THUserRole userRole = new THUserRole { Id = RoleRowId(row), UserId = userId, RoleCode = role, HotelCode = ServerCall.Hotel, IsLinkRole = 0, Creater = "admin" };
                    Assert.Equal(Constants.SUCCESS, service.UpdateorAddHUserRole(userRole));
                    // saved again unchanged, it stays one
                    Assert.Equal(Constants.SUCCESS, service.UpdateorAddHUserRole(userRole));
                    // After two saves, exactly one user-role row exists for this user.
                    Assert.Single(service.SearchHUserRole(new THUserRole { UserId = userId }));
                }
            }
            using (ServerCall.Anonymous())
            {
                // Signs in as the second user with the "pw" password that NewUser set.
                THUser signedIn = new UserService().VerifySuccess("912345680", second, "pw" + second);
                Assert.NotNull(signedIn);
                // The user's rights are exactly the one permission from AddRole, in an array of
                // one.
                Assert.Equal(new[] { "TSQX0002" }, signedIn.RolePerms.Select(p => p.PermCode).ToArray());
                new UserService().MoveSessionId("912345680");
            }
        }

        [Fact]
        public void UntickedRoleIsTakenFromTheUserAndTheUserIsDeleted()
        {
            AddRole();
            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddHUser(NewUser(user)));
                // Same lookup as the previous test, for the single user created here.
                Hashtable row = service.SearchHRoleAndUserRole(new THRole(), new THUserRole { UserId = user }).Single(r => (string)r["role_code"] == role);
                THUserRole userRole = new THUserRole { Id = RoleRowId(row), UserId = user, RoleCode = role, HotelCode = ServerCall.Hotel, IsLinkRole = 0, Creater = "admin" };
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddHUserRole(userRole));

                // saving the user screen takes every unticked role from the user, the role row's id along
                foreach (Hashtable ticked in service.SearchHRoleAndUserRole(new THRole(), new THUserRole { UserId = user }))
                {
                    // Every role row returned for the user is sent to DeleteHUserRole with its own
                    // code and Id, not only this test's role.
                    service.DeleteHUserRole(new THUserRole { Id = RoleRowId(ticked), UserId = user, RoleCode = (string)ticked["role_code"], HotelCode = ServerCall.Hotel, IsLinkRole = 0 });
                }
                Assert.Empty(service.SearchHUserRole(new THUserRole { UserId = user }));
                // Admin still holds exactly one role, so the deletes touched only this user's
                // rows.
                Assert.Single(service.SearchHUserRole(new THUserRole { UserId = "admin" }));

                Assert.Equal(Constants.SUCCESS, service.DeleteHUser(new THUser { UserId = user }));
                // After DeleteHUser neither the user nor its user-hotel links remain.
                Assert.Empty(service.SearchHUser(new THUser { UserId = user }));
                Assert.Empty(service.SearchHUserHotel(new THUserHotel { UserId = user }));
            }
        }

        [Fact]
        public void UserWhoPostedAccountsIsKept()
        {
            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddHUser(NewUser(user)));
                // An accounts row whose creater is the test user; Dispose removes it by that
                // creater.
                Assert.True(service.SaveHAccounts(new THAccounts { No = ServerCall.NewCode("ACC"), BusinessType = "YW-SR-FF-QRZ", Money = 1, Creater = user }));
                // A user named as creater of accounts is refused with ERROR2, and the row stays.
                Assert.Equal(Constants.ERROR2, service.DeleteHUser(new THUser { UserId = user }));
                Assert.Single(service.SearchHUser(new THUser { UserId = user }));
            }
        }

        [Fact]
        public void DepartmentAndPositionAreAddedOnceByName()
        {
            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();
                // No hotel code is given; the next assert finds the seed hotel's code stored, as
                // admin's session belongs to it.
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddHDept(new THDept { DeptCode = role, DeptName = "部门" + role, ParentId = "0" }));
                // A different code under the same name returns ERROR2, so the name is what blocks
                // the duplicate.
                Assert.Equal(Constants.ERROR2, service.UpdateorAddHDept(new THDept { DeptCode = role + "2", DeptName = "部门" + role, ParentId = "0" }));
                Assert.Equal(ServerCall.Hotel, service.SearchHDept(new THDept { DeptName = "部门" + role }).Single().HotelCode);

                // Positions follow the same rule: a second code under an existing name is refused.
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddHEmpl(new THEmpl { EmplCode = role, EmplName = "职位" + role }));
                Assert.Equal(Constants.ERROR2, service.UpdateorAddHEmpl(new THEmpl { EmplCode = role + "2", EmplName = "职位" + role }));
                Assert.Single(service.SearchHEmpl(new THEmpl { EmplName = "职位" + role }));
            }
        }

        [Fact]
        public void PositionIsRenamedInPlace()
        {
            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();
                // Saved first under a different name, so the rename below is a real change.
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddHEmpl(new THEmpl { EmplCode = role, EmplName = "岗位" + role }));
                THEmpl stored = service.SearchHEmpl(new THEmpl { EmplCode = role }).Single();
                stored.EmplName = "职位" + role;
                // The stored object, carrying what the search returned, is saved again; one row
                // under the code holds the new name afterwards.
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddHEmpl(stored));
                Assert.Equal("职位" + role, service.SearchHEmpl(new THEmpl { EmplCode = role }).Single().EmplName);
            }
        }

        [Fact]
        public void BankAccountIsAddedAndChanged()
        {
            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();
                // This method reports success as the string "1"; an empty unit account goes along
                // with the bank account.
                Assert.Equal("1", service.UpdateorAddHBankAccount(new THBankAccount { AccountNo = role, AccountName = "收款户", Bank = "工商银行", State = 1 }, new TWUnitAccount()));
                THBankAccount stored = service.SearchHBankAccount(new THBankAccount { AccountNo = role }).Single();
                // Creater is not set by the test; the service fills in "admin" from the session.
                Assert.Equal("admin", stored.Creater);
                stored.AccountName = "备用户";
                // The searched record is sent back changed, and the same code then returns one row
                // with the new name.
                Assert.Equal("1", service.UpdateorAddHBankAccount(stored, new TWUnitAccount()));
                Assert.Equal("备用户", service.SearchHBankAccount(new THBankAccount { AccountNo = role }).Single().AccountName);
            }
        }

        /// <summary>A new chain saved through UpdateorAddHLink is added; saved again with its id, it is changed.</summary>
        [Fact]
        public void LinkIsAddedAndChanged()
        {
            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();
                // Islink 0 and no id: the first save adds the link.
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddHLink(new THLink { LinkCode = role, LinkName = "连锁" + role, Islink = 0 }));
                THLink stored = service.SearchHLink(new THLink { LinkCode = role }).Single();
                stored.LinkName = "集团" + role;
                // The stored object is saved with its name changed; one row under the code holds
                // the new name afterwards.
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddHLink(stored));
                Assert.Equal("集团" + role, service.SearchHLink(new THLink { LinkCode = role }).Single().LinkName);
            }
        }

        /// <summary>The bank account updated together with its unit account (UpdateHBankAccount): both are changed.</summary>
        [Fact]
        public void BankAccountIsUpdatedWithItsUnitAccount()
        {
            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();
                // The bank account's Bankcode and the unit account's Code are both the role code,
                // which ties the two records.
                Assert.Equal("1", service.UpdateorAddHBankAccount(new THBankAccount { AccountNo = role, AccountName = "收款户", Bank = "工商银行", State = 1, Bankcode = role },
                    new TWUnitAccount { Code = role, Price = 1000, SupplierCode = role, BusinessType = "0" }));
                THBankAccount stored = service.SearchHBankAccount(new THBankAccount { AccountNo = role }).Single();
                // The unit account is read straight through DataMapper, as the hotel service
                // offers no search for it.
                TWUnitAccount unit = DataMapper.Search(new TWUnitAccount { Code = role }).Single();
                stored.State = 0;
                unit.Price = 1500;
                // Unlike UpdateorAddHBankAccount, this method returns a bool.
                Assert.True(service.UpdateHBankAccount(stored, unit));
                Assert.Equal(0, service.SearchHBankAccount(new THBankAccount { AccountNo = role }).Single().State);
                // Price is decimal, so the check compares with 1500m.
                Assert.Equal(1500m, DataMapper.Search(new TWUnitAccount { Code = role }).Single().Price);
            }
        }

        /// <summary>
        /// PointExchangRoomVM's save (SaveTHEventPointExchRoomLog) in a hotel with no open shift: the booking fails, and the
        /// exchange is not logged nor the member's points taken.
        /// </summary>
        [Fact]
        public void PointExchangeThatCannotBeBookedKeepsThePoints()
        {
            // The test hotel gets no shift, which is the condition the booking fails on.
            DataMapper.Insert(new THHotel { HotelCode = role, Name = role });
            DataMapper.Insert(new THUser { UserId = user, Name = "前台" + user, Password = "pw" + user, HotelCode = role, Forbidden = 0, IsLink = 0 });
            // The user is linked to both the seed hotel and the test hotel, while its own
            // HotelCode is the test hotel.
            DataMapper.Insert(new THUserHotel { UserId = user, HotelCode = ServerCall.Hotel });
            DataMapper.Insert(new THUserHotel { UserId = user, HotelCode = role });
            DataMapper.Insert(new THStandard { StandardCode = role, StandardName = "标准" + role, HotelCode = role });
            DataMapper.Insert(new MELREVIO.Server.Models.User.TUMemberType { TypeCode = role, TypeName = "卡" + role, HotelCode = role, CheckinStandard = role });
            DataMapper.Insert(new MELREVIO.Server.Models.User.TUGuest { ArchivesNo = role, Name = "积分客", CertNo = "110101199001011234" });
            // The member starts with 500 points; the exchange below asks for 200 of them.
            DataMapper.Insert(new MELREVIO.Server.Models.User.TUMember { AccNo = role, ArchivesNo = role, CardNo = role, Name = "积分客", MemberType = role, HotelCode = role, RemainPoint = 500, TotalExchange = 0 });
            // A session id from the same range as Admin(), for signing in as the new user.
            string session = (900000000 + new Random().Next(99999999)).ToString();
            using (ServerCall.Anonymous())
            {
                // Sign-in needs an anonymous scope; the scope that follows then carries this
                // session as the user's.
                Assert.NotNull(new UserService().VerifySuccess(session, user, "pw" + user));
            }
            using (ServerCall.Session(session))
            {
                THEventPointExchRoomLog exchange = new THEventPointExchRoomLog
                {
                    EventCode = role, EventName = "活动" + role, UsePoints = 200, RoomTypeCode = "RT" + role, ExchRoomNum = 1, DayNum = 1,
                    CheckInType = 1, InTime = DateTime.Today, AccNo = role, VipName = "积分客", RoomPrice = 100,
                };
                // Any exception passes; the point is that the save does not complete.
                Assert.ThrowsAny<Exception>(() => new HotelService().SaveTHEventPointExchRoomLog(exchange));
                // The session is released inside the same scope, after the failed save.
                new UserService().MoveSessionId(session);
            }
            // No exchange log row is left for the test hotel.
            Assert.Empty(DataMapper.Search(new THEventPointExchRoomLog { HotelCode = role }));
            // The balance is still 500, so the 200 points were not taken.
            Assert.Equal(500, DataMapper.Search(new MELREVIO.Server.Models.User.TUMember { AccNo = role }).Single().RemainPoint);
        }

        /// <summary>
        /// MemberCardConsumeVm's undo of a top-up (SaveUndoCharge) in a hotel with no open shift: the undo fails, and the card
        /// keeps its recharge and bonus.
        /// </summary>
        [Fact]
        public void TopUpUndoThatCannotBeBookedKeepsTheCardsMoney()
        {
            DataMapper.Insert(new THHotel { HotelCode = role, Name = role });
            // A card topped up with 100 and given 20 as bonus: TotalMoney and Overage are 100 + 20
            // = 120.
            DataMapper.Insert(new MELREVIO.Server.Models.User.TUMember { AccNo = role, CardNo = role, Name = "充值客", HotelCode = role, TotalRecharge = 100, Present = 20, TotalMoney = 120, Overage = 120, ConsumeMoney = 120 });
            // The two unit-account rows of the top-up, one for the 100 and one for the 20, under
            // one order number.
            DataMapper.Insert(new THUnitAccount { HotelCode = role, OrderNo = role, CustomAcc = role, CardNo = role, BusinessType = "YW-CZ-SR-XJ", Money = 100, Time = DateTime.Now });
            DataMapper.Insert(new THUnitAccount { HotelCode = role, OrderNo = role, CustomAcc = role, CardNo = role, BusinessType = "YW-CZ-SR-ZS", Money = 20, Time = DateTime.Now });
            using (ServerCall.Admin())
            {
                // The undo runs as admin, whose session belongs to the seed hotel, while the card
                // and its rows are in the test hotel.
                Assert.ThrowsAny<Exception>(() => new HotelService().SaveUndoCharge(role));
            }
            MELREVIO.Server.Models.User.TUMember member = DataMapper.Search(new MELREVIO.Server.Models.User.TUMember { AccNo = role }).Single();
            // TotalRecharge stays 100 and Overage 120, so neither the recharge nor the bonus was
            // reversed.
            Assert.Equal(100m, member.TotalRecharge);
            Assert.Equal(120m, member.Overage);
            // Both top-up rows are still there.
            Assert.Equal(2, DataMapper.Search(new THUnitAccount { OrderNo = role }).Count);
        }

        /// <summary>
        /// The base-data upload after registration (HotelRegisterCodes → SaveXmlBasebussinesss) of a hotel that head office knows by
        /// its phone (the cloud stand-in's hotel-codes.txt): its open booking is queued for upload, one that has ended is not.
        /// </summary>
        [Fact]
        public void BaseUploadAfterRegistrationCarriesTheOpenBookings()
        {
            // A "cloud" folder under the test binaries' base directory.
            string cloud = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cloud");
            // CreateDirectory does nothing if the folder already exists.
            System.IO.Directory.CreateDirectory(cloud);
            // AppendAllText creates the file if needed and adds one line: the role code, a tab,
            // then "Q" plus the role code.
            System.IO.File.AppendAllText(System.IO.Path.Combine(cloud, "hotel-codes.txt"), role + "\tQ" + role + Environment.NewLine);
            // The hotel's Tel is the role code, the same value written as the first field of the
            // line above.
            DataMapper.Insert(new THHotel { HotelCode = role, Name = role, Tel = role });
            // An open booking that ends tomorrow at noon; its id is what the upload must carry.
            long open = DataMapper.Insert(new MELREVIO.Server.Models.User.TUReserve { OrderNo = role + "A", Hotelcode = role, State = "0", InTime = DateTime.Today, OutTime = DateTime.Today.AddDays(1).AddHours(12) });
            // A booking that ended yesterday at noon, which must not be queued.
            DataMapper.Insert(new MELREVIO.Server.Models.User.TUReserve { OrderNo = role + "B", Hotelcode = role, State = "0", InTime = DateTime.Today.AddDays(-2), OutTime = DateTime.Today.AddDays(-1).AddHours(12) });
            using (ServerCall.Admin())
            {
                // Only the hotel code is passed; the service works out the rest.
                new HotelService().SaveXmlBasebussinesss(new THHotel { HotelCode = role });
            }
            // Queued upload rows of the test hotel whose Yt is the Reserve business type, as a
            // string.
            var queued = DataMapper.Search(new THXmlUpdown { Hotelcode = role, Yt = ((int)MELREVIO.Server.Models.Hotel.Bussinesstype.BusinessType.Reserve).ToString() });
            // Each queued row's XML must hold exactly one id element, and the only row must carry
            // the open booking's id.
            Assert.Equal(new[] { open.ToString() }, queued.Select(x => System.Xml.Linq.XElement.Parse(x.SXml).Descendants("id").Single().Value));
        }

        [Fact]
        public void PayMethodTakenInPaymentIsKept()
        {
            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();
                string code = "YW-JS-ZDY-" + role;
                // A custom pay method filed under the "YW-JS-ZDY" parent, its code being that
                // parent, a dash and the role code.
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddHSettlement(new THSettlement { HotelCode = ServerCall.Hotel, Code = code, Name = "代金券" + role, ParentCode = "YW-JS-ZDY" }));
                THSettlement item = service.SearchHSettlement(new THSettlement { HotelCode = ServerCall.Hotel, Code = code }).Single();
                // An accounts row booked under the new pay method's code puts it in use.
                Assert.True(service.SaveHAccounts(new THAccounts { No = ServerCall.NewCode("ACC"), BusinessType = code, Money = 30, Creater = "admin" }));
                // Deleting a pay method that accounts use returns ERROR2, and the settlement row
                // stays.
                Assert.Equal(Constants.ERROR2, service.DeleteHSettlement(item));
                Assert.Single(service.SearchHSettlement(new THSettlement { HotelCode = ServerCall.Hotel, Code = code }));
            }
        }

        /// <summary>A room-price event in force is read back with its room prices, as the check-in, order and standard screens look it up.</summary>
        [Fact]
        public void RoomPriceEventIsReadWithItsRoomPrices()
        {
            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();
                // Type "2", enabled, in force from today to tomorrow, with one room price for the
                // test room type.
                THEventMain saved = new THEventMain
                {
                    EventName = "活动" + role, EventType = "2", IsEnable = 1, StartDate = DateTime.Today, EndDate = DateTime.Today.AddDays(1),
                    THEventRoomPrice = new List<THEventRoomPrice> { new THEventRoomPrice { RoomTypeCode = "RT" + role, EventPattern = 1, Value = 99 } },
                };
                Assert.True(service.SaveTHEventMainByRoomPrice(saved));
                // CommEventMain.GetInUseEventMain: type "2" events in force on the day (id -4), unpaged
                PageUtil page = null;
                THEventMain found = service.SearchTHEventMainByRoomPricePage(new THEventMain { Id = -4, StartDate = DateTime.Today, EndDate = DateTime.Today, EventType = "2" }, ref page)
                    .Single(e => e.EventName == "活动" + role);
                // The found event carries its room prices, and exactly one of them, for the test
                // room type.
                Assert.Equal("RT" + role, found.THEventRoomPrice.Single().RoomTypeCode);
            }
        }

        /// <summary>An agreement rate on a day standard: the deposit takes the unit's own first deposit for the room type.</summary>
        [Fact]
        public void AgreementRateDepositTakesTheUnitsFirstDeposit()
        {
            // The room type's own first deposit is 50; the unit's agreement row below sets 77.
            DataMapper.Insert(new TRRoomType { HotelCode = role, RoomTypeCode = "RT" + role, RoomTypeTitle = "房型" + role, FirstDeposit = 50, IndividualPrice = 200, AgreementPrice = 150 });
            // One room of the type; the total below counts the type's deposit once for it.
            DataMapper.Insert(new TRRoom { HotelCode = role, RoomTypeCode = "RT" + role, RoomCode = role });
            // The unit's agreement price row for the room type, with its own first deposit of 77.
            DataMapper.Insert(new TUProtocolPrice { HotelCode = role, ArchivesNo = role, RoomTypeCode = "RT" + role, FirstDeposit = 77 });
            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();
                // The analysis returns one row whose RoomFirstPrice is the unit's 77, not the room
                // type's 50.
                Assert.Equal(77m, service.RoomPriceAnalysis((int)TypeEnum.AgreementRate, role, role, "RT" + role, 2, 1).Single().RoomFirstPrice);
                // two nights at 77 and the room type's first deposit of 50, for its one room
                Assert.Equal(204m, decimal.Parse(service.QueryRoomPriceByHotelCode(((int)TypeEnum.AgreementRate).ToString(), role, role, "HSTAND150117000001", 2)));
            }
        }
    }
}

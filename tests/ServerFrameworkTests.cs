/*
 * Tests the server's data and service plumbing: the example-based DataMapper on a probe table, its
 * rollback inside a TransactionScope, the download services reached over WCF channels, the
 * broker's queue folder, and the partner API of ThirdpartyService. The mapper tests create
 * t_x_mapper_probe if it is missing and mark their rows with a random prefix that Dispose deletes
 * by a like filter. The tests in the Server category need the server running from the folder that
 * ServerFolder finds. They drop files or rows there, wait for or call the server, and clear their
 * rows and files in finally blocks. The partner query tests ask once with a partner key and once
 * without, to show that the key decides the answer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Transactions;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Service.FilesDownload;
using Model.ServiceConnect;
using Xunit;

namespace MELREVIO.Server.Tests
{
    /// <summary>A model of the server's form: [Serializable], _snake_case fields, PascalCase properties.</summary>
    [Serializable]
    public class TXMapperProbe
    {
        private long? _id;
        private string _code;
        private string _name;
        private decimal? _amount;
        private short? _state;
        /// <summary>
        /// The table's create_time column is read back into CreateTime, as the round trip asserts.
        /// </summary>
        private DateTime? _create_time;
        private string _result;
        /// <summary>
        /// Initialised list exposed through a getter only; the probe table has no column for it.
        /// </summary>
        private List<string> _notes = new List<string>();

        public long? Id { get { return _id; } set { _id = value; } }
        public string Code { get { return _code; } set { _code = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public decimal? Amount { get { return _amount; } set { _amount = value; } }
        public short? State { get { return _state; } set { _state = value; } }
        public DateTime? CreateTime { get { return _create_time; } set { _create_time = value; } }
        /// <summary>Not a column: the mapper must leave it out.</summary>
        public string Result { get { return _result; } set { _result = value; } }
        public List<string> Notes { get { return _notes; } }
    }

    public class ServerFrameworkTests : IDisposable
    {
        /// <summary>
        /// "T" followed by eight hex digits of a Guid; every code this instance writes starts with
        /// it, so Dispose's like filter takes only these rows.
        /// </summary>
        private readonly string prefix = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public ServerFrameworkTests()
        {
            // Runs for every test; with if not exists, later runs leave the table as it is.
            DataMapper.Execute("create table if not exists t_x_mapper_probe (id bigint not null auto_increment primary key, code varchar(32), name varchar(64), amount decimal(12,2), state smallint, create_time datetime)");
        }

        public void Dispose()
        {
            // Clears this instance's probe rows by their code prefix.
            DataMapper.Execute("delete from t_x_mapper_probe where code like @p", new Dictionary<string, object> { { "@p", prefix + "%" } });
        }

        [Fact]
        public void TableNameFollowsTheModelName()
        {
            // Table name derived from the class name: TXMapperProbe becomes t_x_mapper_probe.
            Assert.Equal("t_x_mapper_probe", DataMapper.TableOf(typeof(TXMapperProbe)));
        }

        [Fact]
        public void MapperRoundTrip()
        {
            // Whole seconds, so the value survives a datetime column unchanged.
            DateTime time = new DateTime(2024, 5, 6, 7, 8, 9);
            // The name holds a quote and SQL text; reading it back unchanged shows that values
            // travel as parameters. Result is set here but must come back null.
            TXMapperProbe first = new TXMapperProbe { Code = prefix + "A", Name = "房间'; drop table t_x_mapper_probe; --", Amount = 12.5m, State = 1, CreateTime = time, Result = "ignored" };
            // Insert returns the new auto-increment id and also writes it into first.Id.
            long id = DataMapper.Insert(first);
            Assert.True(id > 0);
            Assert.Equal(id, first.Id);
            DataMapper.Insert(new TXMapperProbe { Code = prefix + "B", Name = "second", State = 1 });

            // search by example: only non-null fields filter
            List<TXMapperProbe> found = DataMapper.Search(new TXMapperProbe { Code = prefix + "A" });
            TXMapperProbe row = Assert.Single(found);
            Assert.Equal(id, row.Id);
            Assert.Equal(first.Name, row.Name);
            Assert.Equal(12.5m, row.Amount);
            Assert.Equal((short)1, row.State);
            Assert.Equal(time, row.CreateTime);
            Assert.Null(row.Result);
            // Both prefixed rows have State 1; the count is narrowed to this instance's prefix
            // because rows from other runs may also hold State 1.
            Assert.Equal(2, DataMapper.Search(new TXMapperProbe { State = 1 }).Count(p => p.Code.StartsWith(prefix)));

            // update by id: only the non-null fields change
            Assert.Equal(1, DataMapper.Update(new TXMapperProbe { Id = id, Name = "renamed" }));
            row = DataMapper.Search(new TXMapperProbe { Id = id }).Single();
            Assert.Equal("renamed", row.Name);
            Assert.Equal(12.5m, row.Amount);

            // update by example
            Assert.Equal(1, DataMapper.Update(new TXMapperProbe { State = 2 }, new TXMapperProbe { Code = prefix + "B" }));
            Assert.Equal((short)2, DataMapper.Search(new TXMapperProbe { Code = prefix + "B" }).Single().State);

            // delete by example
            Assert.Equal(1, DataMapper.Delete(new TXMapperProbe { Code = prefix + "A" }));
            Assert.Empty(DataMapper.Search(new TXMapperProbe { Id = id }));
            Assert.Single(DataMapper.Search(new TXMapperProbe { Code = prefix + "B" }));
        }

        [Fact]
        public void DeleteWithoutFilterIsRefused()
        {
            // An example with every field null would match the whole table, so the delete throws
            // ArgumentException instead.
            Assert.Throws<ArgumentException>(() => DataMapper.Delete(new TXMapperProbe()));
        }

        [Fact]
        public void WorkInAnUncompletedTransactionScopeIsRolledBack()
        {
            // Complete is never called, so disposing the scope rolls back both the insert and the
            // update.
            using (TransactionScope scope = new TransactionScope())
            {
                long id = DataMapper.Insert(new TXMapperProbe { Code = prefix + "T", Name = "in scope" });
                Assert.Equal(1, DataMapper.Update(new TXMapperProbe { Id = id, Name = "changed in scope" }));
                // Inside the scope, the mapper's reads see its own uncommitted change.
                Assert.Equal("changed in scope", DataMapper.Search(new TXMapperProbe { Id = id }).Single().Name);
            }
            // After the scope, no row with this code is left.
            Assert.Empty(DataMapper.Search(new TXMapperProbe { Code = prefix + "T" }));
        }

        /// <summary>The running server's folder (Server/Host/bin/Debug of this tree).</summary>
        internal static string ServerFolder()
        {
            // Walks up from the test binaries to the folder holding MELREVIO.sln, then descends to
            // the host's Debug output.
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "MELREVIO.sln")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            return Path.Combine(root, "Server", "Host", "bin", "Debug");
        }

        private static TChannel Channel<TChannel>(string service)
        {
            // Binding and address come from ServiceInvoker, the address built from the service
            // name and the contract's type name, for example FilesDownloadService with
            // IFilesDownloadService.
            return new ChannelFactory<TChannel>(ServiceInvoker.CreateBinding(), ServiceInvoker.CreateAddress(service, typeof(TChannel).Name)).CreateChannel();
        }

        private static byte[] ReadAll(Stream stream)
        {
            // Copies the whole reply stream so that it can be compared as a byte array.
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }

        /// <summary>
        /// The download operations serve files under the server's folder: the client packet of the update that may be
        /// installed (download/&lt;packet&gt;/C.zip, after the update log's file name) and a device interface file
        /// (InterfaceFile/Lock/&lt;brand&gt;.zip); an unknown brand is refused with the path it looked for.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void UpdatePacketAndInterfaceFileAreDownloaded()
        {
            string packet = Path.Combine(ServerFolder(), "download", prefix, "update");
            string lockFolder = Path.Combine(ServerFolder(), "InterfaceFile", "Lock");
            Directory.CreateDirectory(packet);
            Directory.CreateDirectory(lockFolder);
            // Two distinct byte arrays, so each download can be told from the other.
            byte[] client = { 1, 2, 3, 4 }, device = { 5, 6, 7 };
            File.WriteAllBytes(Path.Combine(packet, "C.zip"), client);
            File.WriteAllBytes(Path.Combine(lockFolder, prefix + ".zip"), device);
            var args = new Dictionary<string, object> { { "@f", prefix + "\\update.zip" } };
            // can_update 1 with a file_name pointing at the packet folder; cleared in finally by
            // that file name.
            DataMapper.Execute("insert into t_h_update_log (can_update, file_name, s_version_no) values (1, @f, '9.9.9.9')", args);
            try
            {
                // Asking for "C" returns the C.zip of that update's packet.
                Assert.Equal(client, ReadAll(Channel<IFilesDownloadService>("FilesDownloadService").DownloadFileStream("C")));
                var interfaces = Channel<IInterfaceFilesDownloadService>("InterfaceFilesDownloadService");
                // The brand is the prefix, whose zip sits in the Lock folder; the first argument
                // is "1".
                Assert.Equal(device, ReadAll(interfaces.DownloadInterfaceFileStream("1", prefix)));
                // An unknown brand comes back as a FaultException whose message starts with the
                // not-found text.
                var refused = Assert.ThrowsAny<FaultException>(() => interfaces.DownloadInterfaceFileStream("1", prefix + "X"));
                Assert.StartsWith("没找到文件", refused.Message);
            }
            finally
            {
                DataMapper.Execute("delete from t_h_update_log where file_name = @f", args);
                // Deletes the whole prefix folder, with the update folder and C.zip inside it.
                Directory.Delete(Path.Combine(ServerFolder(), "download", prefix), true);
                File.Delete(Path.Combine(lockFolder, prefix + ".zip"));
            }
        }

        /// <summary>
        /// Messages put on the seed hotel's queue (its platform code Q0001) from outside the server, as files in the
        /// broker stand-in's folder: a cloud member message makes the guest and the member, an OTA booking (700001)
        /// the booking and its room, which the partner API's reservation query (ThirdpartyService.GetReserve) then gives with
        /// its guarantee type and room type; a malformed one is dropped and does not hold up the ones after it.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void MessagesFromOutsideOnTheHotelsQueueMakeTheirRows()
        {
            // Queue folder named after the seed hotel's platform code, inside the server folder
            // that the broker reads.
            string queue = Path.Combine(ServerFolder(), "broker", "Q0001");
            Directory.CreateDirectory(queue);
            string member = prefix + "M", booking = prefix + "B";
            // A malformed booking first, then a member message, then a booking of two rooms. The
            // malformed one leads, so a consumer that stalled on it would never reach the others.
            string[] messages =
            {
                "transCode=700001\n\nnot a booking",
                "transCode=300003\n\n<java><object class=\"com.melrevio.sysmanage.model.Member\">"
                    + "<void property=\"hotelCode\"><string>Q0001</string></void>"
                    + "<void property=\"memberCode\"><string>" + member + "</string></void>"
                    + "<void property=\"cardNumber\"><string>" + member + "</string></void>"
                    + "<void property=\"name\"><string>" + member + "</string></void>"
                    + "<void property=\"memberStateCode\"><string>1</string></void></object></java>",
                "transCode=700001\n\n{\"hotelNo\":\"Q0001\",\"orderNo\":\"" + booking + "\",\"channelOrderNo\":\"" + booking + "\","
                    + "\"checkInTime\":\"2030-01-10 14:00:00\",\"checkOutTime\":\"2030-01-12 12:00:00\",\"orderDate\":\"2029-12-01 10:00:00\","
                    + "\"contactorName\":\"guest\",\"contactTelNo\":\"13900000000\",\"channelCode\":\"QUNAR\",\"payType\":\"1\",\"statusCode\":\"2\","
                    + "\"orderPrice\":\"396\",\"guaranteeType\":\"0\",\"guaranteeAmount\":\"0\",\"prepaidAmount\":\"0\",\"roomNum\":\"2\",\"roomTypeCode\":\"" + booking + "\","
                    + "\"priceDetail\":\"[{\\\"date\\\":\\\"2030-01-10\\\",\\\"price\\\":198,\\\"breakfast\\\":1}]\"}"
            };
            var args = new Dictionary<string, object> { { "@m", member }, { "@b", booking } };
            // Room type under H0001 whose code is the booking's roomTypeCode and whose title is
            // the member code, so the reply's room_type_title can be checked against it.
            DataMapper.Execute("insert into t_r_room_type (hotel_code, room_type_code, room_type_title) values ('H0001', @b, @m)", args);
            try
            {
                for (int i = 0; i < messages.Length; i++)
                {
                    // written beside the folder and moved in, so that the broker takes whole files only
                    string file = Path.Combine(ServerFolder(), prefix + i);
                    File.WriteAllText(file, messages[i]);
                    File.Move(file, Path.Combine(queue, prefix + i + ".msg"));
                }
                // Polls every half second for up to 30 seconds, until the booking's two rooms are
                // stored.
                for (int wait = 0; wait < 60 && Convert.ToInt32(DataMapper.Scalar("select count(*) from t_u_reserve_room where main_order_no = @b", args)) < 2; wait++)
                    Thread.Sleep(500);

                // Every message file of this run is gone, the malformed one included.
                Assert.Empty(Directory.GetFiles(queue, prefix + "*"));
                // Q0001 in the messages ends up as hotel H0001 in the rows.
                Assert.Equal("H0001", DataMapper.Scalar("select hotel_code from t_u_member where acc_no = @m", args));
                Assert.Equal(1, Convert.ToInt32(DataMapper.Scalar("select count(*) from t_u_guest g join t_u_member m on m.archives_no = g.archives_no where m.acc_no = @m", args)));
                Assert.Equal("H0001", DataMapper.Scalar("select hotelcode from t_u_reserve where order_no = @b", args));
                Assert.Equal(2, Convert.ToInt32(DataMapper.Scalar("select count(*) from t_u_reserve_room where main_order_no = @b", args)));
                // Anonymous session, since a partner call has no login.
                using (MELREVIO.Tests.ServerCall.Anonymous())
                {
                    var reply = System.Xml.Linq.XDocument.Parse(new MELREVIO.Server.Service.Common.ThirdpartyService().GetReserve("<Context><SUVERL><hotel_code>H0001</hotel_code><order_no>" + booking
                        + "</order_no><in_time>2030-01-10</in_time><cred_no /><key>DaQi_Zuyu</key><order_type /><order_source /><Mobile /></SUVERL></Context>"));
                    // One SUVERL element per reserved room, so two.
                    Assert.Equal(2, reply.Descendants("SUVERL").Count());
                    // Each room shows guarantee type "0", as sent in the booking, and the title of
                    // the room type inserted above.
                    Assert.All(reply.Descendants("SUVERL"), room => Assert.Equal(new[] { "0", member }, new[] { (string)room.Element("guarantee_type"), (string)room.Element("room_type_title") }));
                }
            }
            finally
            {
                DataMapper.Execute("delete from t_r_room_type where room_type_code = @b", args);
                // Guests are deleted through their member before the member row itself, because
                // the join needs that row.
                DataMapper.Execute("delete g from t_u_guest g join t_u_member m on m.archives_no = g.archives_no where m.acc_no = @m", args);
                DataMapper.Execute("delete from t_u_member where acc_no = @m", args);
                DataMapper.Execute("delete from t_u_reserve_room where main_order_no = @b", args);
                DataMapper.Execute("delete from t_u_reserve where order_no = @b", args);
            }
        }

        /// <summary>
        /// The partner API's order queries (ThirdpartyService.GetLeavemessage, GetOrder) on a guest's order with a remark:
        /// asked with a partner key they give the remark; asked with the hotel code alone they refuse.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void PartnerOrderQueriesGiveTheRemarkOnlyWithAPartnerKey()
        {
            // Order number and remark both carry the prefix, so a remark found in a reply is this
            // one.
            string order = prefix + "O", remark = "留言" + prefix;
            var args = new Dictionary<string, object> { { "@n", order }, { "@r", remark } };
            // Inserted straight under H0001, with the order number also used as room number and
            // name.
            DataMapper.Execute("insert into t_u_order (order_no, hotelcode, room_no, name, remark) values (@n, 'H0001', @n, @n, @r)", args);
            try
            {
                using (MELREVIO.Tests.ServerCall.Anonymous())
                {
                    var partner = new MELREVIO.Server.Service.Common.ThirdpartyService();
                    // Builds the request with the given key element, or with nothing in its place.
                    Func<string, string> message = key => "<Context><SUVERL><orderno>" + order + "</orderno><hotel_code>H0001</hotel_code><name /><cred_no /><room_no />"
                        + key + "</SUVERL></Context>";
                    // Both queries take the same request and must behave alike.
                    foreach (Func<string, string> query in new Func<string, string>[] { partner.GetLeavemessage, partner.GetOrder })
                    {
                        Assert.Contains(remark, query(message("<key>DaQi_Zuyu</key>")));
                        // Without a key, the answer is an ERR message that carries no remark.
                        string refused = query(message(""));
                        Assert.Contains("<Msg ID=\"ERR\">", refused);
                        Assert.DoesNotContain(remark, refused);
                    }
                }
            }
            finally
            {
                DataMapper.Execute("delete from t_u_order where order_no = @n", args);
            }
        }

        /// <summary>
        /// The partner API's other queries of the hotel's orders, units and members (ThirdpartyService.GetHistoryOrder, GetAccountsYue,
        /// QueryUOrderAcc, GetUnitPotoCol, GetMediPotoCol, GetMember, GetUnitAccount): each answers with a partner key and refuses the hotel code alone.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void PartnerQueriesOfOrdersUnitsAndMembersAnswerOnlyWithAPartnerKey()
        {
            using (MELREVIO.Tests.ServerCall.Anonymous())
            {
                var partner = new MELREVIO.Server.Service.Common.ThirdpartyService();
                // Each query mapped to its request body; {0} takes the key, inside a key element
                // for GetHistoryOrder and inside Source for the rest.
                var queries = new Dictionary<Func<string, string>, string>
                {
                    { partner.GetHistoryOrder, "<checkInno /><Name /><Idnumber /><Room_no /><key>{0}</key>" },
                    { partner.GetAccountsYue, "<no>" + prefix + "</no><Source>{0}</Source>" },
                    { partner.QueryUOrderAcc, "<order_no>" + prefix + "</order_no><Source>{0}</Source>" },
                    { partner.GetUnitPotoCol, "<mode>1</mode><name /><Source>{0}</Source>" },
                    { partner.GetMediPotoCol, "<name /><Source>{0}</Source>" },
                    { partner.GetMember, "<card_no /><acc_no /><tel /><mode>1</mode><Source>{0}</Source>" },
                    { partner.GetUnitAccount, "<CustomType>1</CustomType><MediCode /><UnitName /><TypeCode /><Source>{0}</Source>" }
                };
                foreach (var query in queries)
                {
                    // Every body starts with the hotel code, followed by the query's own fields.
                    Func<string, string> message = key => "<Context><SUVERL><hotel_code>H0001</hotel_code>" + string.Format(query.Value, key) + "</SUVERL></Context>";
                    Assert.Contains("<Msg ID=\"OK\">", query.Key(message("DaQi_Zuyu")));
                    // An empty key or Source is refused with ERR.
                    Assert.Contains("<Msg ID=\"ERR\">", query.Key(message("")));
                }
            }
        }

        /// <summary>
        /// The partner API's point-exchange rule (ThirdpartyService.SetExchange): the rule saved keeps the points, the gift,
        /// the exchange type and the voucher money, and its activity the name, the card type and the operator, as an exchange activity,
        /// under the hotel the partner names (a partner call has no session). Its points-activity rule (SetActive) keeps the points.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void PartnerExchangeRuleIsSavedWithItsFields()
        {
            // Names carry the prefix, so the checks and deletes find only this test's activities
            // and rules.
            string name = prefix + "兑换", gift = prefix + "礼品", active = prefix + "积分";
            var args = new Dictionary<string, object> { { "@a", name } };
            var activeArgs = new Dictionary<string, object> { { "@a", active } };
            try
            {
                using (MELREVIO.Tests.ServerCall.Anonymous())
                {
                    // A random nine-digit card id for the points activity; the exchange below uses
                    // a fixed one.
                    Assert.Contains("<Msg ID=\"OK\">", new MELREVIO.Server.Service.Common.ThirdpartyService().SetActive("<Context><SUVERL><accruletype>1</accruletype><daymoney>10</daymoney><point>7</point>"
                        + "<hotel_code>H0001</hotel_code><accrulename>" + active + "</accrulename><cardid>" + new Random().Next(100000000, 999999999) + "</cardid><activities_name>" + active + "</activities_name>"
                        + "<begin_time>2030-01-01</begin_time><end_time>2030-12-31</end_time><operator>admin</operator></SUVERL></Context>"));
                    // SetExchange takes its SUVERL inside a Body element, unlike the other calls
                    // here.
                    string reply = new MELREVIO.Server.Service.Common.ThirdpartyService().SetExchange("<Context><Body><SUVERL><needpoint>40</needpoint><hotel_code>H0001</hotel_code>"
                        + "<cardid>987654</cardid><activities_name>" + name + "</activities_name><begin_time>2030-01-01</begin_time><end_time>2030-12-31</end_time>"
                        + "<operator>admin</operator><giftvoucher>" + gift + "</giftvoucher><exchagetype>DHLX0</exchagetype><voucher_money>5</voucher_money></SUVERL></Body></Context>");
                    Assert.Contains("<Msg ID=\"OK\">", reply);
                }
                // One row of the rule joined to its activity, with fields separated by |; activity
                // type 3 marks it as an exchange activity.
                Assert.Equal("40|" + gift + "|DHLX0|5|3|987654|admin", Convert.ToString(DataMapper.Scalar("select concat_ws('|', r.need_point, r.gift_voucher, r.exchange_type, r.voucher_money, a.activity_type, a.card_typeid, a.operator)"
                    + " from t_m_point_exchange_rule r join t_m_activities a on a.id = r.activities_id where a.activities_name = @a", args)));
                // SetActive's rule keeps the 7 points it was given.
                Assert.Equal("7", Convert.ToString(DataMapper.Scalar("select point from t_m_accrule where accrulename = @a", activeArgs)));
            }
            finally
            {
                DataMapper.Execute("delete from t_m_accrule where accrulename = @a", activeArgs);
                DataMapper.Execute("delete from t_m_activities where activities_name = @a", activeArgs);
                // The exchange rule is deleted through its activity before that activity goes,
                // because the join needs the activity row.
                DataMapper.Execute("delete r from t_m_point_exchange_rule r join t_m_activities a on a.id = r.activities_id where a.activities_name = @a", args);
                DataMapper.Execute("delete from t_m_activities where activities_name = @a", args);
            }
        }
    }
}

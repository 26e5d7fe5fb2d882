using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using MELREVIO.Server.DataAccess;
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
        private DateTime? _create_time;
        private string _result;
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
        private readonly string prefix = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public ServerFrameworkTests()
        {
            DataMapper.Execute("create table if not exists t_x_mapper_probe (id bigint not null auto_increment primary key, code varchar(32), name varchar(64), amount decimal(12,2), state smallint, create_time datetime)");
        }

        public void Dispose()
        {
            DataMapper.Execute("delete from t_x_mapper_probe where code like @p", new Dictionary<string, object> { { "@p", prefix + "%" } });
        }

        [Fact]
        public void TableNameFollowsTheModelName()
        {
            Assert.Equal("t_x_mapper_probe", DataMapper.TableOf(typeof(TXMapperProbe)));
        }

        [Fact]
        public void MapperRoundTrip()
        {
            DateTime time = new DateTime(2024, 5, 6, 7, 8, 9);
            TXMapperProbe first = new TXMapperProbe { Code = prefix + "A", Name = "房间'; drop table t_x_mapper_probe; --", Amount = 12.5m, State = 1, CreateTime = time, Result = "ignored" };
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
            Assert.Throws<ArgumentException>(() => DataMapper.Delete(new TXMapperProbe()));
        }

        [Fact]
        public void WorkInAnUncompletedTransactionScopeIsRolledBack()
        {
            using (TransactionScope scope = new TransactionScope())
            {
                long id = DataMapper.Insert(new TXMapperProbe { Code = prefix + "T", Name = "in scope" });
                Assert.Equal(1, DataMapper.Update(new TXMapperProbe { Id = id, Name = "changed in scope" }));
                Assert.Equal("changed in scope", DataMapper.Search(new TXMapperProbe { Id = id }).Single().Name);
            }
            Assert.Empty(DataMapper.Search(new TXMapperProbe { Code = prefix + "T" }));
        }
    }
}

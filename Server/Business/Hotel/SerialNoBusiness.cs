/*
 * Hands out serial and bill numbers from per-code counters in t_h_serial, and also searches, adds
 * and changes those counter rows. GetSerialNo and GetBillNo both call Next. Next finds the counter
 * row, creates it at zero when it is missing, then raises it and reads the new value on the same
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;
using MySqlConnector;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>
    /// Serial and bill numbers. Each number is taken by raising the row's counter in one statement,
    /// so two callers never get the same number.
    /// </summary>
    public class SerialNoBusiness : ISerialNoBusiness
    {
        /// <summary>A new number for the code: the code, yyMMdd and a six-digit counter (e.g. HSTAND150117000001).</summary>
        public string GetSerialNo(string code)
        {
            long n = Next(code, null);
            // Only the last six digits of the counter are kept, so a counter of 1000001 yields
            // 000001.
            return code + DateTime.Now.ToString("yyMMdd") + (n % 1000000).ToString("000000");
        }

        /// <summary>A new bill number of the hotel's series named by SerialCode.</summary>
        public string GetBillNo(THSerial serial)
        {
            // A bill number is the bare counter, with no code or date.
            return Next(serial.SerialCode, serial.HotelCode).ToString();
        }

        public List<THSerial> SearchSerial(THSerial obj)
        {
            return AreaDb.Find(obj);
        }

        public bool SaveSerial(THSerial obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateSerial(THSerial obj)
        {
            // Without an id, the row is named by its serial code and hotel code.
            return AreaDb.Update(obj, "serial_code", "hotel_code");
        }

        private static long Next(string code, string hotelCode)
        {
            using (var conn = AreaDb.Open())
            {
                // The first pass may only create the row; the second pass then finds it and raises
                // it, so a new series starts at 1.
                for (int attempt = 0; attempt < 2; attempt++)
                {
                    // Without a hotel code the lookup ignores hotel_code and takes the lowest-id
                    // row of that code from any hotel.
                    var find = new MySqlCommand("select id from t_h_serial where serial_code = @c"
                        + (hotelCode == null ? "" : " and hotel_code = @h") + " order by id limit 1", conn);
                    find.Parameters.AddWithValue("@c", code);
                    if (hotelCode != null) find.Parameters.AddWithValue("@h", hotelCode);
                    object id = find.ExecuteScalar();
                    if (id == null || id is DBNull)
                    {
                        var add = new MySqlCommand("insert into t_h_serial (serial_code, hotel_code, serial_factor) values (@c, @h, 0)", conn);
                        add.Parameters.AddWithValue("@c", code);
                        add.Parameters.AddWithValue("@h", (object)hotelCode ?? DBNull.Value);
                        add.ExecuteNonQuery();
                        continue;
                    }
                    // last_insert_id(expr) keeps the raised value for this connection, so the
                    // select below returns this call's number.
                    var up = new MySqlCommand("update t_h_serial set serial_factor = last_insert_id(ifnull(serial_factor, 0) + 1) where id = @id", conn);
                    up.Parameters.AddWithValue("@id", id);
                    up.ExecuteNonQuery();
                    return Convert.ToInt64(new MySqlCommand("select last_insert_id()", conn).ExecuteScalar());
                }
                throw new InvalidOperationException("No serial row for " + code);
            }
        }
    }
}

/*
 * Declares serial-number operations: producing a serial string for a code, and searching and
 * updating THSerial records.
 */
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel
{
    public interface ISerialNoBusiness
    {
        string GetSerialNo(string code);

        List<THSerial> SearchSerial(THSerial obj);

        bool UpdateSerial(THSerial obj);
    }
}

// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
namespace CSnmp
{
    /// <summary>
    /// Protocol data unit (RFC 3416): type, request id, error status and index (for GetBulk the
    /// non-repeaters and max-repetitions take their place on the wire), variable bindings.
    /// A RequestId of 0 is replaced by a random one when the PDU is sent.
    /// </summary>
    public class Pdu
    {
        private static readonly Random idSource = new Random();

        public Pdu()
            : this(PduType.Get)
        {
        }

        public Pdu(PduType type)
        {
            Type = type;
            VbList = new VbCollection();
            // Used only by GetBulk; callers set their own.
            MaxRepetitions = 10;
        }

        public static Pdu GetPdu()
        {
            return new Pdu(PduType.Get);
        }

        public static Pdu GetBulkPdu()
        {
            return new Pdu(PduType.GetBulk);
        }

        public PduType Type { get; set; }

        public int RequestId { get; set; }

        /// <summary>Error status of a reply (see PduErrorStatus); 0 when no error.</summary>
        public int ErrorStatus { get; set; }

        /// <summary>1-based index of the variable binding the error concerns.</summary>
        public int ErrorIndex { get; set; }

        public int NonRepeaters { get; set; }

        public int MaxRepetitions { get; set; }

        public VbCollection VbList { get; private set; }

        internal static int NewRequestId()
        {
            lock (idSource)
                return idSource.Next(1, int.MaxValue);
        }

        internal void Encode(List<byte> buffer)
        {
            List<byte> content = new List<byte>();
            Ber.WriteInteger(content, AsnType.INTEGER, RequestId);
            if (Type == PduType.GetBulk)
            {
                Ber.WriteInteger(content, AsnType.INTEGER, NonRepeaters);
                Ber.WriteInteger(content, AsnType.INTEGER, MaxRepetitions);
            }
            else
            {
                Ber.WriteInteger(content, AsnType.INTEGER, ErrorStatus);
                Ber.WriteInteger(content, AsnType.INTEGER, ErrorIndex);
            }
            VbList.Encode(content);
            Ber.WriteTlv(buffer, (byte)Type, content);
        }

        internal static Pdu Decode(BerReader reader)
        {
            int length = reader.ReadHeader(out byte tag);
            if (tag < (byte)PduType.Get || tag > (byte)PduType.Report || tag == (byte)PduType.Trap)
                throw new SnmpException(string.Format("Unsupported PDU type 0x{0:X2}", tag), AsyncRequestResult.DecodeError);
            int end = reader.Offset + length;
            Pdu pdu = new Pdu((PduType)tag);
            pdu.RequestId = reader.ReadInteger();
            int second = reader.ReadInteger();
            int third = reader.ReadInteger();
            if (pdu.Type == PduType.GetBulk)
            {
                pdu.NonRepeaters = second;
                pdu.MaxRepetitions = third;
            }
            else
            {
                pdu.ErrorStatus = second;
                pdu.ErrorIndex = third;
            }
            pdu.VbList.Decode(reader);
            if (reader.Offset != end)
                throw new SnmpException("Malformed PDU", AsyncRequestResult.DecodeError);
            return pdu;
        }
    }
}

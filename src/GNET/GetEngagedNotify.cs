/*
 * One protocol carries both the question and the answer. argument and result are always
 * marshalled, argument first. The asking side sends a default result, and the answering side sends
 * the argument along with the result it filled. Both are created in the constructor because
 * unmarshal fills them in place, and Clone clones each.
 */
using GNET.Common;
using GNET.Rpcdata;

namespace GNET
{
    /// <summary>
    /// Asks the target whether to accept an engagement; the target answers with the same protocol, result filled.
    /// </summary>
    public class GetEngagedNotify : Protocol
    {
        public const int PROTOCOL_TYPE = 2046;
        public GetEngagedNotifyReq argument;
        /// <summary>
        /// Holds the reply part, left at its defaults until the target fills it.
        /// </summary>
        public GetEngagedNotifyRes result;

        public GetEngagedNotify()
            : base(PROTOCOL_TYPE)
        {
            argument = new GetEngagedNotifyReq();
            result = new GetEngagedNotifyRes();
        }

        public override object Clone()
        {
            GetEngagedNotify r = new GetEngagedNotify();
            r.argument = (GetEngagedNotifyReq)argument.Clone();
            r.result = (GetEngagedNotifyRes)result.Clone();
            return r;
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(argument);
            os.marshal(result);
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(argument);
            os.unmarshal(result);
            return os;
        }

        /// <summary>
        /// Both parts must fit in 64 bytes together; a larger size makes this return false.
        /// </summary>
        internal override bool SizePolicy(int size)
        {
            return size <= 64;
        }
    }
}

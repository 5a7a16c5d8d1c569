/*
 * Bit flags for a mail's attribute byte: bit 0 marks unread and bits 1–6 mark attachment kinds, so
 * an unread mail with money is 1 | 4 = 5.
 */
namespace GNET
{
public class MAIL_ATTRIBUTE
{
        public static readonly byte     UNREAD                  = 1;    // 未读
        public static readonly byte     ATTACH_OBJ              = 1 << 1;
        public static readonly byte     ATTACH_MONEY            = 1 << 2;
        public static readonly byte     ATTACH_BIND_CASH        = 1 << 3;
        public static readonly byte     ATTACH_EXP              = 1 << 4;
        public static readonly byte     ATTACH_CASH             = 1 << 5;   // 点卡
        public static readonly byte     ATTACH_REPUTATION       = 1 << 6;

}
}

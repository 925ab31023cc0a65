/*
 * Lists the two byte orders; LittleEndian is 0 and BigEndian is 1.
 */
namespace Caltalix.Ucprobe.Common {
    public enum EndiannessMode {
        LittleEndian,

        BigEndian
    }
}

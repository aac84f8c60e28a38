/*
 * Declares the enumerations for result codes, read or write direction, handshake, read and write
 * step states, and sub-audio code type.
 */
namespace RalnoNix.Data
{
    public enum PROMPT { SUCCESS, ILLEGAL_DATA, PWD_ERR, FAIL };
    public enum OPT_DIR { DIR_READ, DIR_WRITE };
    /// <summary>
    /// Members take integers 0 to 17 in declaration order, so inserting one shifts every later
    /// value.
    /// </summary>
    public enum STATE
    {
        STATE_HANDSHAKE0,
        STATE_HANDSHAKE1,
        STATE_HANDSHAKE2,
        STATE_HANDSHAKE3,
        STATE_HANDSHAKE4,
        STATE_HANDSHAKE5,
        STATE_HANDSHAKE6,
        STATE_HANDSHAKE7,
        STATE_HANDSHAKE8,
        STATE_READ1,
        STATE_READ2,
        STATE_READ3,
        STATE_READ4,
        STATE_READ5,
        STATE_WRITE1,
        STATE_WRITE2,
        STATE_WRITE3,
        STATE_WRITE4,
    };
    /// <summary>
    /// Has no access modifier, so it is internal and usable only within this assembly.
    /// </summary>
    enum SUBAUDIO_TYPE
    {
        CTCSS,
        CDCSS
    };
}

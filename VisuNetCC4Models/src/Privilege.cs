namespace VisuNetCC4.Models
{
    public enum Privilege
    {
        CAN_UPLOAD_SETTINGS = 0x01,

        CAN_REMOTELY_CONTROL = 0x02,

        /// <summary>
        /// Values run in sequence rather than as separate bits; 0x03 equals 0x01 | 0x02, so
        /// privileges cannot be combined with bitwise OR.
        /// </summary>
        CAN_VIEW_SESSION_SHADOWING = 0x03,

        CAN_EDIT_PROFILES = 0x04,

        CAN_START_STOP_PROFILES = 0x05,

        CAN_EDIT_USERS = 0x06,

        CAN_TOGGLE_LOCAL_INPUT = 0x07,

        CAN_MANAGE_DEVICES = 0x08,

        CAN_FIRMWARE_UPDATE = 0x09,

        /// <summary>
        /// Restart, shut down, apply or capture images, clean up, broadcast and open the task
        /// switcher.
        /// </summary>
        CAN_CONTROL_DEVICES = 0x0A,
    }
}

/*
 * Holds, as constants, the two table names that the mail code uses.
 */
namespace SOLRETOR.Mail
{
    internal class Constants
    {
        public const string TABLE_NAME_EMAIL = "SOLRETOREmailRobot";
        public const string TABLE_NAME_VERSION = "SOLRETOREmailRobotDbVersion";
    }
}

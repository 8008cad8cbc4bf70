/*
 * Signals a device fault whose message starts with "Invalid password.".
 */
using System;

namespace VisuNetCC4.CommunicationServices
{
    public class InvalidPasswordException : Exception
    {
        public InvalidPasswordException()
        {
        }
    }
}

/*
 * Treats a computer name as free only when DNS resolution of it fails with a SocketException. A
 * successful lookup, or any other exception such as an invalid argument, yields false.
 */
using System;
using System.Net;
using System.Net.Sockets;


namespace VisuNetCC4.Shared.Helper
{ 
    public static class ComputerNameUniquenessTester
    {
        public static bool TestComputerName(string computerName)
        {
            var computerNameIsUnique = false;
            try
            {
                Dns.GetHostEntry(computerName);
            }
            catch (SocketException)
            {
                // if the computername does not exist yet (socketexception is "no such host is known")
                // then the new given name is available
                computerNameIsUnique = true;
            }
            catch (Exception)
            {
            }
            return computerNameIsUnique;
        }
    }
}

/*
 * Network helpers for the server tool: listing the host's IPv4 addresses, testing local TCP ports
 * by binding or connecting, validating port and host-name text, composing the address that opens a
 * site, pinging a download host and picking a numbered repository name. The methods share no
 * state, and the port checks catch errors and report false.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace checkMAMPservers
{
    public class NetworkHelper
    {
        public delegate void HandleRequest();
        public delegate void HandleChangeWithNumberId(int id);
        public delegate void HandleRequestInIntOutVoid(int type);
        public delegate void HandleRequestInBoolOutVoid(bool type);
        public delegate void HandleError(string app, int port);
        public static List<string> GetInterNetworkIPAddress()
        {

            List<string> addr = new List<string>();

            // The list comes from resolving the machine's own host name, and IPv6 entries are
            // dropped.
            foreach (var ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    addr.Add(ip.ToString());
                }
            }

            return addr;
        }

        public static bool IsPortAvailable(int port)
        {
            try
            {
                // Starting and stopping a listener shows only that the port is free on the first
                // address localhost resolves to, which on Windows may be the IPv6 loopback. Any
                // bind or lookup error gives false.
                TcpListener tcpListener = new TcpListener(Dns.GetHostEntry("localhost").AddressList[0], port);
                tcpListener.Start();
                tcpListener.Stop();
                return true;
            }
            catch (SocketException ex)
            {
            }
            catch(Exception e)
            {
            }

            return false;
        }

        public static bool GetPortNumberFromText(string text, out int port)
        {
            // Accepts 1 to 65535. For example, 70000 parses but returns false with port left at
            // 70000, and non-numbers give 0.
            if (Conversions.IntgerFromString(text, out port))
            {
                if (port > 0 && port < 65536)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool GetVirtualHostNameFromText(string text, out string hostname)
        {
            hostname = null;

            if (!string.IsNullOrEmpty(text) && !string.IsNullOrWhiteSpace(text))
            {
                // Uri.CheckHostName accepts DNS names and IPv4 or IPv6 literals; anything else
                // leaves hostname null.
                if (Uri.CheckHostName(text) != UriHostNameType.Unknown)
                {
                    hostname = text;
                    return true;
                }
            }

            return false;
        }

        public static string CreateLinkToOpenSite(int defapacheport, int defsslport, string servername, bool isSsl, string hostport)
        {

            string newurlstring = @"http://";
            if (isSsl)
            {
                newurlstring = @"https://";
            }

            newurlstring = newurlstring + servername;


            // A non-blank hostport always wins. Otherwise the scheme's configured port is added
            // only when it is not the default 80 or 443. For example, ports 8888 and 443 without
            // SSL give the name followed by :8888.
            if (string.IsNullOrEmpty(hostport) == false && string.IsNullOrWhiteSpace(hostport) == false)
            {
                newurlstring = newurlstring + ":" + hostport;
            }
            else
            {
                if (isSsl)
                {
                    if (defsslport != 443)
                    {
                        newurlstring = newurlstring + ":" + defsslport.ToString();
                    }
                }
                else
                {
                    if (defapacheport != 80)
                    {
                        newurlstring = newurlstring + ":" + defapacheport.ToString();
                    }
                }
            }

            return newurlstring;
        }

        public static bool CheckIfInternetConnectionIsOn()
        {
            Ping myPing = new Ping();
            PingOptions pi = new PingOptions();
            pi.DontFragment = true;

            string data = string.Empty;
            const int timeout = 120;

            for (int i = 0; i < 32; i++)
            {
                data += "a";
            }

            byte[] buffer = Encoding.ASCII.GetBytes(data);

            PingReply reply = myPing.Send(Constants.mampdownloadsite, timeout, buffer, pi);
            myPing.Dispose();

            return reply.Status == IPStatus.Success;
        }

        public static string RandomizeMAMPRepositoryServerName()
        {
            Random r = new Random();
            // The upper bound of Next is exclusive, so the suffix runs from 1 to 10. Each call
            // creates a new Random seeded from the clock.
            int randon = r.Next(1, 11);

            return "packages" + randon.ToString();
        }

        public static bool CheckIfLocalPortIsOpen(int port)
        {
            TcpClient tcpclient = new TcpClient();

            try
            {
                // A successful connect means something already listens on that IPv4 loopback port,
                // the opposite sense of IsPortAvailable.
                tcpclient.Connect("127.0.0.1", port);
                //Port is open since connection is successful
                tcpclient.Close();
                return true;
            }
            catch (Exception e)
            {
                //Port is closed which returns an error
                tcpclient.Close();
            }

            return false;
        }
    }
}

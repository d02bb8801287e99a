// Stands in for the Ais.Net.Radius library: a small RADIUS client (RFC 2865) with only what the RADIUS login page calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using Ais.Net.Radius.Attributes;

namespace Ais.Net.Radius
{
    public enum ServiceType { Framed = 2 }

    public enum PacketType { AccessRequest = 1, AccessAccept = 2, AccessReject = 3, AccessChallenge = 11 }

    public class Packet
    {
        public PacketType PacketType { get; set; }
    }

    public class Response
    {
        public Packet Packet { get; set; }
    }

    public class Client
    {
        private string serverIP;
        private ushort port;
        internal byte[] Secret;
        public int SendTimeout;
        public int ReceiveTimeout;
        public short Ttl;

        public Client(string serverIP, ushort port, string secret)
        {
            this.serverIP = serverIP;
            this.port = port;
            Secret = Encoding.UTF8.GetBytes(secret);
        }

        public Response Send(AccessRequest request, bool waitForResponse, int retries)
        {
            using (UdpClient udp = new UdpClient())
            {
                udp.Connect(serverIP, port);
                udp.Client.SendTimeout = SendTimeout;
                udp.Client.ReceiveTimeout = ReceiveTimeout;
                udp.Client.Ttl = Ttl;

                for (int attempt = 0; ; attempt++)
                {
                    udp.Send(request.Bytes, request.Bytes.Length);
                    if (!waitForResponse)
                    {
                        return null;
                    }
                    try
                    {
                        IPEndPoint from = null;
                        return new Response { Packet = new Packet { PacketType = (PacketType)udp.Receive(ref from)[0] } };
                    }
                    catch (SocketException ex) when (ex.SocketErrorCode == SocketError.TimedOut && attempt < retries)
                    {
                    }
                }
            }
        }
    }

    public class AccessRequest
    {
        internal byte[] Bytes;

        public AccessRequest(string nasIPAddress, ServiceType serviceType, string userName, string password, Client client)
        {
            byte[] identifier = new byte[1];
            byte[] authenticator = new byte[16];
            RandomNumberGenerator rng = RandomNumberGenerator.Create();
            rng.GetBytes(identifier);
            rng.GetBytes(authenticator);

            List<byte> attributes = new List<byte>();
            attributes.AddRange(new RadiusAttribute(AttributeType.UserName, Encoding.UTF8.GetBytes(userName)).Bytes);
            attributes.AddRange(new RadiusAttribute(AttributeType.UserPassword, HidePassword(password, authenticator, client.Secret)).Bytes);
            attributes.AddRange(new RadiusAttribute(AttributeType.NasIPAddress, IPAddress.Parse(nasIPAddress).GetAddressBytes()).Bytes);
            attributes.AddRange(new RadiusAttribute(AttributeType.ServiceType, new byte[] { 0, 0, 0, (byte)serviceType }).Bytes);

            int length = 20 + attributes.Count;
            Bytes = new byte[] { (byte)PacketType.AccessRequest, identifier[0], (byte)(length >> 8), (byte)length }.Concat(authenticator).Concat(attributes).ToArray();
        }

        // RFC 2865 section 5.2: each 16 bytes XOR MD5(secret + authenticator), then MD5(secret + previous 16 bytes)
        private static byte[] HidePassword(string password, byte[] authenticator, byte[] secret)
        {
            byte[] hidden = Encoding.UTF8.GetBytes(password);
            Array.Resize(ref hidden, Math.Max(16, (hidden.Length + 15) / 16 * 16));
            byte[] previous = authenticator;
            MD5 md5 = MD5.Create();

            for (int i = 0; i < hidden.Length; i += 16)
            {
                byte[] hash = md5.ComputeHash(secret.Concat(previous).ToArray());
                for (int j = 0; j < 16; j++)
                {
                    hidden[i + j] ^= hash[j];
                }
                previous = hidden.Skip(i).Take(16).ToArray();
            }
            return hidden;
        }
    }
}

namespace Ais.Net.Radius.Attributes
{
    public enum AttributeType { UserName = 1, UserPassword = 2, NasIPAddress = 4, ServiceType = 6 }

    public class RadiusAttribute
    {
        public byte[] Bytes;

        public RadiusAttribute(AttributeType type, byte[] value)
        {
            Bytes = new byte[] { (byte)type, (byte)(value.Length + 2) }.Concat(value).ToArray();
        }
    }
}

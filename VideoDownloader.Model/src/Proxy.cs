/*
 * A manually set proxy server, with its login when it asks for one.
 */
using System;

namespace VideoDownloader.Model
{
	[Serializable]
	public class Proxy
	{
		public Proxy(string address, int port, string login, string password, bool authorizationRequired)
		{
			Address = address;
			Port = port;
			Login = login;
			Password = password;
			AuthorizationRequired = authorizationRequired;
		}

		public string Address { get; private set; }
		public int Port { get; private set; }
		public string Login { get; private set; }
		public string Password { get; private set; }
		public bool AuthorizationRequired { get; private set; }
	}
}

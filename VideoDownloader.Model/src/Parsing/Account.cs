/*
 * A login to a video site. Two accounts are equal when site, login and password are.
 */
using System;
using VideoDownloader.Interface;

namespace VideoDownloader.Model.Parsing
{
	[Serializable]
	public class Account
	{
		/// <summary>
		/// Leads through the site-only constructor, so a default account has an Unknown site and an
		/// empty login and password.
		/// </summary>
		public Account() : this(SiteID.Unknown)
		{
		}

		public Account(SiteID site) : this(string.Empty, string.Empty, site)
		{
		}

		public Account(string login, string password, SiteID site)
		{
			Login = login;
			Password = password;
			Site = site;
		}

		public string Login { get; private set; }
		public string Password { get; private set; }
		public SiteID Site { get; set; }

		public override bool Equals(object obj)
		{
			var other = obj as Account;
			// The cast to object keeps the null check off the overloaded == below, which would
			// call back into Equals.
			return (object)other != null && other.Site == Site && other.Login == Login && other.Password == Password;
		}

		public override int GetHashCode()
		{
			// The hash uses the same three fields as Equals, so equal accounts hash alike; a null
			// login or password hashes like an empty one.
			return ((int)Site * 397) ^ (Login ?? string.Empty).GetHashCode() ^ (Password ?? string.Empty).GetHashCode();
		}

		public static bool operator ==(Account a, Account b)
		{
			// Two nulls are equal, and a null left side never equals an account; otherwise Equals
			// decides, and it also handles a null right side.
			return (object)a == null ? (object)b == null : a.Equals(b);
		}

		public static bool operator !=(Account a, Account b)
		{
			return !(a == b);
		}
	}
}

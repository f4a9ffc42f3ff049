/*
 * Plain holder for the input of a real-name identity check; the constructor leaves every property
 * at its default.
 */
namespace Msdk
{
	public class RealNameAuthInfo
    {
        public RealNameAuthInfo ()
		{
		}

		public string name{get;set;}
		public eIDType identityType{get;set;}
		public string identityNum{get;set;}
		public int provinceID{get;set;}
		public string city{get;set;}
    }
    
}

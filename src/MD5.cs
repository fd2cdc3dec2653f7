using System.Text;

public class MD5 {

	// Lowercase hex MD5 of the UTF-8 bytes, as the server computes it.
	public static string Md5Sum(string strToEncrypt) {
		byte[] bytes = Encoding.UTF8.GetBytes(strToEncrypt);
		return System.Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(bytes));
	}
}

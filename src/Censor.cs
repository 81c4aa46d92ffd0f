/*
 * Filters text the player types in. checkWords lowercases inputField and, for users who are
 * neither dev nor admin, normalizes it. It then matches a further-normalized copy against three
 * word lists and replaces the whole text with a fixed word on any match. The lists are split from
 * comma-separated strings by censor, which Awake calls, so checkWords relies on Awake having run.
 * The result is both returned and left in inputField.
 */
using UnityEngine;

[System.Serializable]
public class Censor : MonoBehaviour {
	/// <summary>
	/// These are the replacement texts: a match in the first, second or third list turns the whole
	/// input into censorWord1, censorWord2 or censorWord3.
	/// </summary>
	string censorWord1 = "rawr";
	string censorWord2 = "rawwrr";
	string censorWord3 = "imposter";
	/// <summary>
	/// This is both the input and the output of checkWords: callers set it, and checkWords
	/// overwrites it with the filtered text.
	/// </summary>
	public string inputField = "";
	/// <summary>
	/// The matching copy, with digits and symbols mapped or removed. It is never returned, so
	/// digits stay in the shown text.
	/// </summary>
	string inputFieldTemp = "";
	public string[] censor1;
	string censor1String = "shit,twat,slut,dick,fag,fuk,fck,niga,slag,clit,hump,homo,anus,rape,jerk,jizz,hack,hax,breeding,breeder,mating,.dat,.so,.xml,.bak";
	public string[] censor2;
	string censor2String = "sperm,gmail,dick,cumming,penis,pussy,fuck,hotmail,vagina,bitch,cock,nigga,nigger,bastard,cunt,gay,sex,whore,negro,horny,wanker,fanny,pervert,pedofile,pedophile,queer,blowjob,dildo,incest,jailbait,nobhead,tampon,paedo,racist,rimjob,testicle,tranny,virgin,asshole,hacker,condom,lesbian,boobs,mating,raping,hacked,stripper,focking,fuking,boner,porn,inheat,http";
	public string[] censor3;
	string censor3String = "developer,admin,moderator,jordanreeve";
	/// <summary>
	/// Maximum length of the text when checkWords is called with status 1.
	/// </summary>
	int characterLimit = 14;
	
/// <summary>
/// Fills the word lists as the component wakes, so checkWords never finds them empty.
/// </summary>
public virtual void  Awake (){
		censor();
	}
	
/// <summary>
/// Splits the word strings into the lists checkWords reads.
/// </summary>
public virtual void  censor (){
		censor1 = censor1String.Split(","[0]);
		censor2 = censor2String.Split(","[0]);
		censor3 = censor3String.Split(","[0]);
	}
	
public virtual string  checkWords ( int  status  ){
		// Only ASCII A to Z are lowered, so uppercase accented letters stay as they are and miss
		// the accented mappings below. Dev and admin users get this lowercased text back with
		// nothing more done to it.
		inputField = inputField.Replace("A","a");
		inputField = inputField.Replace("B","b");
		inputField = inputField.Replace("C","c");
		inputField = inputField.Replace("D","d");
		inputField = inputField.Replace("E","e");
		inputField = inputField.Replace("F","f");
		inputField = inputField.Replace("G","g");
		inputField = inputField.Replace("H","h");
		inputField = inputField.Replace("I","i");
		inputField = inputField.Replace("J","j");
		inputField = inputField.Replace("K","k");
		inputField = inputField.Replace("L","l");
		inputField = inputField.Replace("M","m");
		inputField = inputField.Replace("N","n");
		inputField = inputField.Replace("O","o");
		inputField = inputField.Replace("P","p");
		inputField = inputField.Replace("Q","q");
		inputField = inputField.Replace("R","r");
		inputField = inputField.Replace("S","s");
		inputField = inputField.Replace("T","t");
		inputField = inputField.Replace("U","u");
		inputField = inputField.Replace("V","v");
		inputField = inputField.Replace("W","w");
		inputField = inputField.Replace("X","x");
		inputField = inputField.Replace("Y","y");
		inputField = inputField.Replace("Z","z");
		
		if(!staticV.isDev && !staticV.isAdmin)
		{
			// Each Replace makes one left-to-right pass over non-overlapping runs, so long runs
			// shrink but may not collapse: "aaaa" becomes "aa", and "aaaaaa" also becomes "aa".
			inputField = inputField.Replace("***","*");
			inputField = inputField.Replace("$$$","$");
			inputField = inputField.Replace("www","w");
			inputField = inputField.Replace("mmm","m");
			inputField = inputField.Replace("aaa","a");
			inputField = inputField.Replace("eee","e");
			inputField = inputField.Replace("iii","i");
			inputField = inputField.Replace("ooo","o");
			inputField = inputField.Replace("uuu","u");
			inputField = inputField.Replace("yyy","y");
			inputField = inputField.Replace("   "," ");
			inputField = inputField.Replace("...",".");
			inputField = inputField.Replace("___","_");
			inputField = inputField.Replace("---","-");
			inputField = inputField.Replace("???","?");
			inputField = inputField.Replace("===","=");
			inputField = inputField.Replace("@@@","@");
			inputField = inputField.Replace("//","/");
			// Backslashes, control characters, and angle, square and curly brackets are dropped
			// from the shown text.
			inputField = inputField.Replace(@"\","");
			inputField = inputField.Replace("\n","");
			inputField = inputField.Replace("\b","");
			inputField = inputField.Replace("\t","");
			inputField = inputField.Replace("\a","");
			inputField = inputField.Replace("\r","");
			inputField = inputField.Replace("<","");
			inputField = inputField.Replace(">","");
			inputField = inputField.Replace("[","");
			inputField = inputField.Replace("]","");
			inputField = inputField.Replace("{","");
			inputField = inputField.Replace("}","");
			inputField = inputField.Replace("•","");
			inputField = inputField.Replace("|","");
			// Accented letters and look-alike symbols become plain letters in the shown text, and
			// so in the matching copy made from it.
			inputField = inputField.Replace("ª","a");
			inputField = inputField.Replace("º","o");
			inputField = inputField.Replace("å","a");
			inputField = inputField.Replace("ç","c");
			inputField = inputField.Replace("©","c");
			inputField = inputField.Replace("¢","c");
			inputField = inputField.Replace("®","r");
			inputField = inputField.Replace("¥","y");
			inputField = inputField.Replace("†","t");
			inputField = inputField.Replace("ƒ","f");
			inputField = inputField.Replace("ß","b");
			inputField = inputField.Replace("à","a");
			inputField = inputField.Replace("á","a");
			inputField = inputField.Replace("â","a");
			inputField = inputField.Replace("ã","a");
			inputField = inputField.Replace("ä","a");
			inputField = inputField.Replace("è","e");
			inputField = inputField.Replace("é","e");
			inputField = inputField.Replace("ê","e");
			inputField = inputField.Replace("ë","e");
			inputField = inputField.Replace("ì","i");
			inputField = inputField.Replace("í","i");
			inputField = inputField.Replace("î","i");
			inputField = inputField.Replace("ï","i");
			inputField = inputField.Replace("ò","o");
			inputField = inputField.Replace("ó","o");
			inputField = inputField.Replace("ô","o");
			inputField = inputField.Replace("õ","o");
			inputField = inputField.Replace("ö","o");
			inputField = inputField.Replace("ù","u");
			inputField = inputField.Replace("ú","u");
			inputField = inputField.Replace("û","u");
			inputField = inputField.Replace("ü","u");
			inputField = inputField.Replace("ý","y");
			inputField = inputField.Replace("ÿ","y");
			// From here on only the matching copy changes. Digits and symbols that can stand for
			// letters become those letters, and punctuation is dropped, so dotted or
			// symbol-spelled words still match.
			inputFieldTemp = inputField;
			inputFieldTemp = inputFieldTemp.Replace("0","o");
			inputFieldTemp = inputFieldTemp.Replace("1","i");
			inputFieldTemp = inputFieldTemp.Replace("3","e");
			inputFieldTemp = inputFieldTemp.Replace("8","b");
			inputFieldTemp = inputFieldTemp.Replace("5","s");
			inputFieldTemp = inputFieldTemp.Replace("-","");
			inputFieldTemp = inputFieldTemp.Replace("/","");
			inputFieldTemp = inputFieldTemp.Replace(":","");
			inputFieldTemp = inputFieldTemp.Replace(";","");
			inputFieldTemp = inputFieldTemp.Replace("(","");
			inputFieldTemp = inputFieldTemp.Replace(")","");
			inputFieldTemp = inputFieldTemp.Replace("£","e");
			inputFieldTemp = inputFieldTemp.Replace("&","a");
			inputFieldTemp = inputFieldTemp.Replace("@","a");
			inputFieldTemp = inputFieldTemp.Replace(".","");
			inputFieldTemp = inputFieldTemp.Replace(",","");
			inputFieldTemp = inputFieldTemp.Replace("?","");
			inputFieldTemp = inputFieldTemp.Replace("!","i");
			inputFieldTemp = inputFieldTemp.Replace("'","");
			inputFieldTemp = inputFieldTemp.Replace("#","");
			inputFieldTemp = inputFieldTemp.Replace("%","");
			inputFieldTemp = inputFieldTemp.Replace("^","");
			inputFieldTemp = inputFieldTemp.Replace("*","");
			inputFieldTemp = inputFieldTemp.Replace("+","");
			inputFieldTemp = inputFieldTemp.Replace("=","");
			inputFieldTemp = inputFieldTemp.Replace("_","");
			inputFieldTemp = inputFieldTemp.Replace("~","");
			inputFieldTemp = inputFieldTemp.Replace("€","e");
			inputFieldTemp = inputFieldTemp.Replace("$","s");
			
			// Status 1 adds the third list and the length limit.
			if(status == 1){
				for(int x = 0; x < censor3.Length; x++){
					// Removing every space here means that with status 1 the first list below sees
					// no spaces either.
					inputFieldTemp = inputFieldTemp.Replace(" ","");
					// Besides whole entries, certain pairs of fragments found anywhere in the copy
					// also count as a match. This check sits inside the loop, so it runs only when
					// the third list has entries.
					if((inputFieldTemp.Contains("chew") && (inputFieldTemp.Contains("beef") || inputFieldTemp.Contains("hay") || inputFieldTemp.Contains("reef"))) || (inputFieldTemp.Contains("dev") && (inputFieldTemp.Contains("elo") || inputFieldTemp.Contains("per"))) || (inputFieldTemp.Contains("mod") && (inputFieldTemp.Contains("era") || inputFieldTemp.Contains("tor")))) inputField = censorWord3;
					if(inputFieldTemp.Contains(censor3[x])) inputField = censorWord3;
				}
				
				if(!staticV.isAdmin && !staticV.isDev)
				{
					// Truncation cuts only the shown text to 14 characters. The matching copy
					// keeps its full length, so a word past the cut can still set off the lists
					// below.
					if(inputField.Length > characterLimit) inputField = inputField.Substring(0,characterLimit);
				}
			}
			
			// Later lists win: a match here replaces any third-list result, and a second-list
			// match replaces this one. This holds because matching reads the copy, not the already
			// replaced text.
			for(int x = 0; x < censor1.Length; x++){
				// Only double spaces are removed for this first list, so single-spaced words keep
				// their gaps. Short words like "anus" inside ordinary phrases are less likely to
				// match. The dotted entries (".dat") are looked for in the text itself, as the
				// matching copy has lost its dots.
				inputFieldTemp = inputFieldTemp.Replace("  ","");
				if(inputFieldTemp.Contains(censor1[x]) || inputField.Contains(censor1[x])) inputField = censorWord1;
			}
			
			// The second list is matched with all spaces removed, so words split by single spaces
			// are caught too.
			for(int x = 0; x < censor2.Length; x++){
				inputFieldTemp = inputFieldTemp.Replace(" ","");
				if(inputFieldTemp.Contains(censor2[x])) inputField = censorWord2;
			}
		}
		
		// The string returned is the same one left in inputField.
		return inputField;
	}
	
public virtual void  Main (){}
}

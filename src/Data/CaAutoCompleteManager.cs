using AdiCtInventorCommon.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using UtilitiesPartModeler.Common;

namespace UtilitiesPartModeler.Data
{
	public class CaAutoCompleteManager : IDisposable
	{
		// key = value where key is the producer type and the value is an autocompletecollection
		private Dictionary<string, AutoCompleteStringCollection> m_AutoCompleteDictionary;
		/// <summary>
		/// All instances share this one per-user file under local application data.
		/// </summary>
		private string m_aCompleteFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Autodesk", "Kameleon","AutoCompleteSettings.json");
		private CaJsonUtility < Dictionary<string, AutoCompleteStringCollection>> m_jsonUtil=new CaJsonUtility<Dictionary<string, AutoCompleteStringCollection>>();

		public CaAutoCompleteManager()
		{
			if (File.Exists(m_aCompleteFilePath))
			{
				// A missing or unreadable file leads to an empty dictionary, never a null one.
				m_AutoCompleteDictionary = m_jsonUtil.Deserialize(m_aCompleteFilePath);
			}

			if (m_AutoCompleteDictionary == null)
			{
				m_AutoCompleteDictionary=new Dictionary<string, AutoCompleteStringCollection>();
			}
		}

		public void Dispose()
		{
			// An empty dictionary is never written, so an existing file is left untouched.
			if (m_AutoCompleteDictionary.Count() > 0)
			{
				WriteToFile();
			}
		}

		/// <summary>
		/// Returns true only when the target file was actually written, and false when the contents
		/// had not changed.
		/// </summary>
		public bool WriteToFile(string fileName = null, Dictionary<string,AutoCompleteStringCollection> autoCompleteDictionary=null)
		{
			var retVal = true;
			if (string.IsNullOrEmpty(fileName))
			{
				fileName = m_aCompleteFilePath;
			}
			if (autoCompleteDictionary == null)
			{
				autoCompleteDictionary = m_AutoCompleteDictionary;
			}
			if (autoCompleteDictionary == null)
			{
				return false;
			}

			//ensure the path exists
			var dirName = Path.GetDirectoryName(fileName);
			// Creating the folder is needed on first use, before the first save.
			Directory.CreateDirectory(dirName);


			//if the file exists,
			//write out to a temporary file
			//then compare the file contents and if different, perform the backup/write operation.
			//if the same delete the temporary file
			var fileExists = false;
			var writeFileName = fileName;
			if (File.Exists(fileName))
			{
				fileExists = true;
				// When a file already exists, the new contents go to a temporary file first, so an
				// unchanged list never replaces the file or the backup.
				writeFileName = Path.GetTempFileName();
				retVal = false;
			}

			m_jsonUtil.Serialize(autoCompleteDictionary, writeFileName);



			//if the file exists, do the compare and then conditional backup operation 
			//else we just wrote the file.
			if (fileExists)
			{
				if (!FileCompare(writeFileName, fileName))
				{

					//delete any backup file that exists and move this one
					var bakFileName = fileName+".bak";
					if (File.Exists(bakFileName))
					{
						File.Delete(bakFileName);
					}
					// Only one backup is kept; each change replaces the previous backup with the
					// file that was current.
					File.Move(fileName, bakFileName);

					m_jsonUtil.Serialize(autoCompleteDictionary, fileName);

					retVal = true;
				}
				// The temporary file is deleted whether or not the contents differed.
				File.Delete(writeFileName);
			}

			return retVal;
		}
		private bool FileCompare(string file1, string file2)
		{
			if (file1 == file2)
			{
				return true;
			}

			int file1byte;
			int file2byte;
			using FileStream fs1 = new FileStream(file1, FileMode.Open);
			using FileStream fs2 = new FileStream(file2, FileMode.Open);

			// Files of different length are unequal, which skips the byte-by-byte loop.
			if (fs1.Length != fs2.Length)
			{
				// Close the file
				fs1.Close();
				fs2.Close();
				return false;
			}

			do
			{
				// Read one byte from each file.
				file1byte = fs1.ReadByte();
				file2byte = fs2.ReadByte();
			}
			while ((file1byte == file2byte) && (file1byte != -1));

			// Close the files.
			fs1.Close();
			fs2.Close();

			// Return the success of the comparison. 
			return ((file1byte - file2byte) == 0);
		}
		public AutoCompleteStringCollection Add(string name, AutoCompleteStringCollection aComplete = null)
		{
			if (aComplete == null)
			{
				aComplete = new AutoCompleteStringCollection();
			}
			m_AutoCompleteDictionary[name] = aComplete;
			return aComplete;
		}
		public AutoCompleteStringCollection this[string name]
		{
			get
			{
				try
				{
					// A name that has not been seen before gets an empty list, which is also added
					// to the dictionary and saved later.
					return m_AutoCompleteDictionary[name];
				}
				catch (KeyNotFoundException)
				{
					return Add(name);
				}
			}
			set
			{
				m_AutoCompleteDictionary[name] = value;
			}
		}
	}
}

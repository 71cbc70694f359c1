/*
 * Serves a page that sends a push. On first load it fills in the most recent push file and lists
 * the event IDs found for it. On submit it reads that XML file, collects the chosen event IDs and
 * passes them to PushRequest.sendPush with the file's message text, data feed ID and message ID.
 * The path in the text box must lie inside the configured push folder before the file is opened,
 * and the response text then replaces the form.
 */
namespace PushRelayWebservice
{
	using System;
	using System.IO;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Xml;

	public class SendPush : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox PushFilePathTextBox;
		protected System.Web.UI.WebControls.Label pushFilePathLabel;
		protected System.Web.UI.WebControls.ListBox eventListBox;
		protected System.Web.UI.WebControls.Label listBoxLabel;
		protected System.Web.UI.WebControls.Button SubmitButton;
		protected System.Web.UI.WebControls.ListBox ProductListBox;
		protected System.Web.UI.WebControls.Label ProductListLabel;
		protected System.Web.UI.WebControls.Button pushFileBrowseButton;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs only on the first request, so postbacks keep the user's edits and list
			// selection instead of refilling the controls.
			if(!IsPostBack)
			{
				System.Collections.ArrayList latestFiles = FileOperations.findLatestPushFile(Constants.LATEST_PUSH_INDX, Constants.XML_FILE_EXTN);
				string[] latestFileNameandTime;
				if(latestFiles.Count > 0)
				{
					// Each entry holds file information joined by the delimiter; only the part at
					// FILENAME_POS goes into the text box.
					latestFileNameandTime = ((string)latestFiles[0]).Split(Constants.FILEIINFO_DELIMETER.ToCharArray());
					PushFilePathTextBox.Text = latestFileNameandTime[Constants.FILENAME_POS];
				}
				else
					PushFilePathTextBox.Text = string.Empty;
				
				// When no push file was found, the empty text box value is what is passed here.
				string[] eventIdsForPush = FileOperations.getEventIdsForPush(PushFilePathTextBox.Text);
				populateEventList(eventIdsForPush);
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.pushFileBrowseButton.Click += new System.EventHandler(this.pushFileBrowseButton_Click);
			this.SubmitButton.Click += new System.EventHandler(this.SubmitButton_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void pushFileBrowseButton_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			openFileDialog1.InitialDirectory = System.Configuration.ConfigurationSettings.AppSettings[Constants.PATHTOSAVEPUSH];
			openFileDialog1.Filter = "xml files (*.xml)|*.xml";
			openFileDialog1.RestoreDirectory = true ;

			if(openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				PushFilePathTextBox.Text = openFileDialog1.FileName;
			}
		}

		private void SubmitButton_Click(object sender, System.EventArgs e)
		{
			string filepath = PushFilePathTextBox.Text;
			// A failed check ends the request with status 400 before any file is read.
			if(!isInPushFolder(filepath))
				throw new HttpException(400, "The push file must be in the push folder.");
			string messageString = string.Empty;
			XmlDocument xmldoc = new XmlDocument();
			// With no resolver, the loader does not fetch external DTDs or entities that the file
			// refers to.
			xmldoc.XmlResolver = null;
			xmldoc.Load(filepath);
			XmlNodeList nodeList = xmldoc.GetElementsByTagName(Constants.XMLDATA_NODE);
			if(nodeList.Count > 0)
			{
				// Only the first matching element's text is used; with none, the message stays
				// empty.
				messageString = nodeList[0].InnerText;
			}


			// Sized for every listed item, then trimmed once the loop knows how many were taken.
			int[] selectedEventIds = new int[eventListBox.Items.Count];
			int count = 0;
			for(int i=0; i<eventListBox.Items.Count; i++)
			{
				// When nothing is selected every listed event is sent; otherwise only the selected
				// ones.
				if( (eventListBox.SelectedItem == null) || eventListBox.Items[i].Selected)
				{
					selectedEventIds[count] = Convert.ToInt32(eventListBox.Items[i].Value);
					count++;
				}
			}
			// For example, five items with two selected gives count 2, so the array shrinks to
			// those two IDs in list order.
			Array.Resize(ref selectedEventIds, count);

			// Used when the file has no data feed element; a non-numeric value there makes
			// Convert.ToInt32 throw.
			int dataFeedId = 1;

			XmlNodeList dataFeedIdNodeList = xmldoc.GetElementsByTagName(Constants.DATAFEEDID_NODE);

			if(dataFeedIdNodeList.Count > 0)
			{
				dataFeedId = Convert.ToInt32(dataFeedIdNodeList[0].InnerText);
			} 

			string messageId = string.Empty;
			XmlNodeList messageNodeList = xmldoc.GetElementsByTagName(Constants.MESSAGEID_NODE);
			if(messageNodeList.Count > 0)
			{
				messageId = messageNodeList[0].InnerText;
			} 
	
			string response = PushRequest.sendPush(selectedEventIds, dataFeedId, messageString, messageId);
			
			showResponse(response);
		}

		private void showResponse(string response)
		{
			// Hides the form so the page shows only the response written below.
			pushFilePathLabel.Visible =false;
			PushFilePathTextBox.Visible =false;
			pushFileBrowseButton.Visible =false;
			listBoxLabel.Visible =false;
			ProductListLabel.Visible=false;
			eventListBox.Visible =false;
			ProductListLabel.Visible=false;
			ProductListBox.Visible =false;
			SubmitButton.Visible=false;
			Response.Write(response);	
		}
		private bool isInPushFolder(string filepath)
		{
			string baseDir = System.Configuration.ConfigurationSettings.AppSettings[Constants.PATHTOSAVEPUSH];
			if(string.IsNullOrEmpty(baseDir))
				baseDir = Directory.GetCurrentDirectory();
			// The added separator makes the prefix test match whole folder names: with base
			// C:\push, C:\push\a.xml passes but C:\pushold\a.xml does not.
			string fullBase = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			// GetFullPath resolves relative parts and ".." segments, so a path that climbs out of
			// the folder fails the check.
			string fullPath = Path.GetFullPath(filepath);
			return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
		}
		private void populateEventList(string[] events)
		{
			for(int i=0; i<events.Length; i++)
			{
				eventListBox.Items.Add(events[i]);
			}
		}
		private void populateProductList(string[] products)
		{
			for(int i=0; i<products.Length; i++)
			{
				ProductListBox.Items.Add(products[i]);
			}
		}

	}
}

// Runs each job against the relay that start.sh serves on localhost, with the real Web.config and the
// data provider stand-in. What the stand-in answered reaches only the relay's trace log, so it is read there.
namespace PushRelayWebservice.Tests {
	using System.Net;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Xml.Linq;
	using Xunit;

	/// <summary>
	/// Each test drives the relay over HTTP on localhost, and all of them share one push folder and
	/// one trace log. So each test sends a fresh message id and finds its own saved files and
	/// traced answers by that id.
	/// </summary>
	public class RelayTests {
		const string Relay="http://localhost/PushRelayWebservice/";
		const string Service=Relay+"DataFeedLDLIntegratorWebService.asmx";
		const string Feed="<Feed>x</Feed>";
		/// <summary>
		/// Climbs four directories from the test binaries' folder to reach src, which holds
		/// Web.config and push.xml.
		/// </summary>
		static readonly string source=Path.Combine(AppContext.BaseDirectory,"../../../../src/");
		static readonly XElement config=XElement.Load(source+"Web.config");
		static readonly string pushFolder=setting("PathToSavePush");
		/// <summary>
		/// Single throws unless Web.config has exactly one listener add element; its initializeData
		/// is the file the listener writes, which answers reads.
		/// </summary>
		static readonly string traceLog=config.Descendants("listeners").Elements("add").Single().Attribute("initializeData").Value;
		static readonly HttpClient http=new HttpClient();

		[Fact]
		public void integrateDataFeedForEventsSavesPushAndForm() {
			string id=newId();
			// The reply joins the events with commas in the order they were sent, after a "\n"
			// separator.
			Assert.Equal("Status: Success for Message ID: "+id+".\nEvents: 10072,10189 has been processed by the Remote Infuse node.", pushEvents(id));
			string file=savedPush(id);
			XElement saved=XElement.Load(file);
			Assert.Equal("10072,10189", saved.Element("Events").Value);
			Assert.Equal("7", saved.Element("DatafeedId").Value);
			Assert.Equal(Feed, saved.Element("XmlData").Value);
			// The HTML form is saved beside the XML push, under the same name with an .html
			// extension.
			Assert.True(File.Exists(Path.ChangeExtension(file,".html")));
		}

		[Fact]
		public void pushesSentTogetherAreEachSaved() {
			string[] ids=Enumerable.Range(0,20).Select(i => newId()).ToArray();
			Thread[] senders=ids.Select(id => new Thread(() => pushEvents(id))).ToArray();
			Array.ForEach(senders,sender => sender.Start());
			Array.ForEach(senders,sender => sender.Join());
			// Only files holding one of these twenty ids count, so other tests' pushes are
			// ignored. Fewer than twenty matches means some push did not get a file of its own.
			string[] saved=Directory.GetFiles(pushFolder,"*.xml").Where(f => ids.Any(File.ReadAllText(f).Contains)).ToArray();
			// Gone before the assert, as pushes saved together share their write time
			foreach (string file in saved) {
				File.Delete(file);
				File.Delete(Path.ChangeExtension(file,".html"));
			}
			Assert.Equal(ids.Length, saved.Length);
		}

		[Fact]
		public void integrateDataFeedForEventSavesItsOneEvent() {
			string id=newId();
			// The feed is HTML-encoded so that it travels as the text of xmlDataFeed rather than
			// as child elements.
			string reply=soap("IntegrateDataFeedForEvent","<eventId>10189</eventId><datafeedId>7</datafeedId><xmlDataFeed>"
				+WebUtility.HtmlEncode(Feed)+"</xmlDataFeed><messageId>"+id+"</messageId><expiredItemList />");
			Assert.Equal("Status: Success for Message ID: "+id+".\nEvents: 10189 has been processed by the Remote Infuse node.", reply);
			Assert.Equal("10189", XElement.Load(savedPush(id)).Element("Events").Value);
		}

		[Fact]
		public void testPushMethodSavesTheSampleFeed() {
			DateTime sent=DateTime.UtcNow;
			// TestPushMethod answers a GET with an XML element whose text is the status string.
			string reply=XElement.Parse(get(Service+"/TestPushMethod")).Value;
			Assert.Equal("Status: Success for Message ID: test.\nEvents: 10072,10189 has been processed by the Remote Infuse node.", reply);
			string file=savedPush("test");
			// The message id "test" is fixed, so earlier runs leave files with it; the write time
			// proves this file was written by this call.
			Assert.True(File.GetLastWriteTimeUtc(file)>=sent);
			Assert.True(XNode.DeepEquals(XElement.Load(source+"push.xml"), XElement.Parse(XElement.Load(file).Element("XmlData").Value)));
		}

		[Fact]
		public void savedFormRelaysItsPush() {
			string id=newId();
			pushEvents(id);
			string form=File.ReadAllText(Path.ChangeExtension(savedPush(id),".html"));
			// A browser decodes the textarea's entities when it posts the form
			string push=WebUtility.HtmlDecode(Regex.Match(form,"<textarea[^>]*>(.*)</textarea>",RegexOptions.Singleline).Groups[1].Value);
			// The form's action attribute is single-quoted and names the URL the form posts to.
			post(Regex.Match(form,"action='([^']*)'").Groups[1].Value,("push",push));
			// The two answers must appear in this order in the trace log.
			Assert.Equal(new[]{relayed("10072",id),relayed("10189",id)}, answers(id));
		}

		// Covers GetLastFewPushes and its rule: only the newest NumberOfPushesToDisplay forms, newest first
		[Fact]
		public void getLastFewPushesListsTheNewestForms() {
			int shown=int.Parse(setting("NumberOfPushesToDisplay"));
			do {
				pushEvents(newId());
			} while (Directory.GetFiles(pushFolder,"*.html").Length<=shown);
			var newest=Directory.GetFiles(pushFolder,"*.html").OrderByDescending(File.GetLastWriteTimeUtc).Take(shown)
				.Select(f => @"\\"+setting("IpAddress")+@"\"+f);
			var listed=Regex.Matches(get(Service+"/GetLastFewPushes"),"<A href='([^']*)'>").Select(m => m.Groups[1].Value);
			// Assert.Equal on sequences compares order as well as content, so newest-first is
			// checked.
			Assert.Equal(newest, listed);
		}

		[Fact]
		public void getLastFewPushesListsFormsWrittenAtTheSameTime() {
			string first=newId(), second=newId();
			pushEvents(first);
			pushEvents(second);
			string[] forms={Path.ChangeExtension(savedPush(first),".html"),Path.ChangeExtension(savedPush(second),".html")};
			// Gives both forms the same write time.
			File.SetLastWriteTimeUtc(forms[0],File.GetLastWriteTimeUtc(forms[1]));
			string listed=get(Service+"/GetLastFewPushes");
			// Gone before the asserts, so that no other test meets the shared write time
			Array.ForEach(forms,File.Delete);
			// Both forms must still be listed even though they share a write time.
			Assert.All(forms, form => Assert.Contains(form, listed));
		}

		[Fact]
		public void sendPushPageShowsTheNewestPush() {
			string id=newId();
			pushEvents(id);
			string page=get(Relay+"SendPush.aspx");
			// The box is filled with the path of the newest saved push, which is this test's push.
			Assert.Equal(savedPush(id), input(page,"PushFilePathTextBox"));
			// Each option value is one of the push's events, in order.
			Assert.Equal(new[]{"10072","10189"}, Regex.Matches(page,"<option value=\"([^\"]*)\"").Select(m => m.Groups[1].Value));
		}

		[Fact]
		public void sendPushRelaysEveryListedEvent() {
			string id=newId();
			pushEvents(id);
			string page=get(Relay+"SendPush.aspx");
			// No eventListBox field is posted, so nothing is selected.
			string reply=postBack(page,("PushFilePathTextBox",input(page,"PushFilePathTextBox")),("SubmitButton","Send Push"));
			Assert.StartsWith("Attempted to send push to dataProvider", reply);
			Assert.Equal(new[]{relayed("10072",id),relayed("10189",id)}, answers(id));
		}

		[Fact]
		public void sendPushRelaysOnlyTheSelectedEvent() {
			string id=newId();
			pushEvents(id);
			string page=get(Relay+"SendPush.aspx");
			// Posts a selection of 10189 alone, so only that event may be relayed.
			postBack(page,("PushFilePathTextBox",input(page,"PushFilePathTextBox")),("eventListBox","10189"),("SubmitButton","Send Push"));
			Assert.Equal(relayed("10189",id), Assert.Single(answers(id)));
		}

		[Fact]
		public void sendPushRefusesAFileOutsideThePushFolder() {
			string id=newId();
			pushEvents(id);
			string file=savedPush(id);
			// A folder whose name only begins with the push folder's is outside it
			string outside=pushFolder+"old/"+Path.GetFileName(file);
			Directory.CreateDirectory(pushFolder+"old");
			File.Copy(file,outside);
			string page=get(Relay+"SendPush.aspx");
			string reply=postBack(page,("PushFilePathTextBox",outside),("SubmitButton","Send Push"));
			Assert.Contains("The push file must be in the push folder.", reply);
			// The copy keeps this test's message id, so any relay of it would show up among the
			// answers.
			Assert.Empty(answers(id));
		}

		[Fact]
		public void eventWithNoDataProviderIsSentNowhere() {
			string id=newId();
			// Event 77777 has no data provider; only 10072's answer may be traced.
			post(Service+"/SendPushFromString",("push","<Push><Events>77777,10072</Events><DatafeedId>7</DatafeedId><XmlData>"
				+Feed+"</XmlData><MessageId>"+id+"</MessageId></Push>"));
			Assert.Equal(new[]{relayed("10072",id)}, answers(id));
		}

		[Fact]
		public async Task browsePutsTheChosenFileInTheBox() {
			// xdotool types '_' as '-', so the chosen file's name has none
			string chosen=pushFolder+"/browse"+newId()+".xml";
			File.WriteAllText(chosen,"<Push />");
			string page=get(Relay+"SendPush.aspx");
			// The post runs on another task because its reply arrives only after the dialog is
			// answered below.
			Task<string> reply=Task.Run(() => postBack(page,("PushFilePathTextBox",""),("pushFileBrowseButton","Browse")));
			// --sync waits for a window named exactly Open, and %1 is the first window found.
			xdotool("search","--sync","--name","^Open$","type","--window","%1",Path.GetFileName(chosen));
			xdotool("search","--name","^Open$","key","--window","%1","Return");
			// The box must hold the full path of the chosen file.
			Assert.Equal(chosen, input(await reply,"PushFilePathTextBox"));
			File.Delete(chosen);
		}

		// Answers the file dialog on the server's screen, as staff at that screen would
		static void xdotool(params string[] arguments) {
			// Waiting for exit makes the typing finish before the next xdotool call presses
			// Return.
			using (var process=System.Diagnostics.Process.Start("xdotool",arguments)) {
				process.WaitForExit();
			}
		}

		static string setting(string key) {
			// Throws if the key is missing or appears twice.
			return config.Element("appSettings").Elements("add").Single(e => (string)e.Attribute("key")==key).Attribute("value").Value;
		}

		static string newId() {
			// Format "N" gives 32 hex digits with no hyphens.
			return Guid.NewGuid().ToString("N");
		}

		static string get(string url) {
			return http.GetStringAsync(url).Result;
		}

		static string post(string url, params (string,string)[] fields) {
			var form=new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string,string>(f.Item1,f.Item2)));
			// Returns the body whatever the status code.
			return http.PostAsync(url,form).Result.Content.ReadAsStringAsync().Result;
		}

		// Calls the relay over SOAP, as the feed task does, and returns the method's result
		static string soap(string method, string parameters) {
			// The parameters are pasted in as they are, so they must already be escaped XML.
			string envelope="<soap:Envelope xmlns:soap='http://schemas.xmlsoap.org/soap/envelope/'><soap:Body><"+method
				+" xmlns='http://tempuri.org/'>"+parameters+"</"+method+"></soap:Body></soap:Envelope>";
			var request=new HttpRequestMessage(HttpMethod.Post,Service) { Content=new StringContent(envelope,Encoding.UTF8,"text/xml") };
			request.Headers.Add("SOAPAction","\"http://tempuri.org/"+method+"\"");
			string reply=http.Send(request).Content.ReadAsStringAsync().Result;
			// Single throws if the reply lacks the method's Result element.
			return XElement.Parse(reply).Descendants(XName.Get(method+"Result","http://tempuri.org/")).Single().Value;
		}

		static string pushEvents(string messageId) {
			// Sends events 10072 and 10189 for datafeed 7, which is what relayed and the asserts
			// expect.
			return soap("IntegrateDataFeedForEvents","<eventIdArray><int>10072</int><int>10189</int></eventIdArray><datafeedId>7</datafeedId><xmlDataFeed>"
				+WebUtility.HtmlEncode(Feed)+"</xmlDataFeed><messageId>"+messageId+"</messageId>");
		}

		// The newest .xml push saved for a message id
		static string savedPush(string messageId) {
			// Last returns the newest match by write time and throws if the id was never saved.
			return Directory.GetFiles(pushFolder,"*.xml").Where(f => File.ReadAllText(f).Contains("<MessageId>"+messageId+"</MessageId>"))
				.OrderBy(File.GetLastWriteTimeUtc).Last();
		}

		// Posts the SendPush page back with its state, as a browser does
		static string postBack(string page, params (string,string)[] fields) {
			// Sends __VIEWSTATE and __EVENTVALIDATION back from the page so that the postback
			// matches that page.
			return post(Relay+"SendPush.aspx",fields.Append(("__VIEWSTATE",input(page,"__VIEWSTATE")))
				.Append(("__EVENTVALIDATION",input(page,"__EVENTVALIDATION"))).ToArray());
		}

		static string input(string page, string name) {
			// Needs a double-quoted name attribute; if no tag matches, the value comes back empty.
			string tag=Regex.Match(page,"<input[^>]*name=\""+name+"\"[^>]*>").Value;
			return WebUtility.HtmlDecode(Regex.Match(tag,"value=\"([^\"]*)\"").Groups[1].Value);
		}

		// The data provider's answer for a push that reached it
		static string relayed(string events, string messageId) {
			// Feed.Length is 14, so relayed("10189","a") ends in "message a with 14 characters of
			// data".
			return "Data provider got events "+events+" for datafeed 7 and message "+messageId+" with "+Feed.Length+" characters of data";
		}

		// What the data provider stand-in answered for a message id, as the relay traced it
		static string[] answers(string messageId) {
			// FileShare.ReadWrite lets the log open while the listener still holds it for writing.
			using (var log=new StreamReader(new FileStream(traceLog,FileMode.Open,FileAccess.Read,FileShare.ReadWrite))) {
				// The spaces around the id keep it from matching inside a longer token. Because
				// "." stops at "\n", a trailing "\r" can remain, and TrimEnd removes it.
				return Regex.Matches(log.ReadToEnd(),"Recieved response: (.* message "+messageId+" .*)").Select(m => m.Groups[1].Value.TrimEnd()).ToArray();
			}
		}
	}
}

using System;
using System.Data;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Reflection;
using System.Security.Cryptography;

namespace CrimpControlSoftware
{
    /// <summary>
    /// Classe de connection réseau au serveur de base de données et des échanges
    /// de fichiers XML
    /// </summary>
    class SqlNetConnector
    {
        /// <summary>
        /// When false, requests keep HttpWebRequest's default proxy, because the Proxy property is
        /// only assigned when this flag is set.
        /// </summary>
        private bool hasProxy;
        private WebProxy proxy;
        private string proxyAddress;
        private string uname = "user";
        private string upass = "1234";
        // paramétrages du serveur de base de données
        private string serverPath = "dbserver/scripts/";
        /// <summary>
        /// URLs are built as serverName + serverPath + script name with no separator added, so
        /// serverName must end in '/' and serverPath must end in '/' and not start with one. These
        /// values are kept only when database.xml cannot be read.
        /// </summary>
        private string serverName = "http://www.dataserver.example/";

        /// <summary>
        /// Constructeur sans proxy
        /// </summary>
        public SqlNetConnector()
        {
            // Reading database.xml first lets the file override the built-in server values. If it
            // fails, the field defaults stay.
            SetDataBaseOptions();
            hasProxy = false;
        }
        /// <summary>
        /// Constructeur avec proxy par defaut
        /// </summary>
        /// <param name="username">Identifiant utilisateur réseau</param>
        /// <param name="userpass">Mot de passe utilisateur réseau</param>
        public SqlNetConnector(string username, string userpass)
        {
            SetDataBaseOptions();
            hasProxy = true;
            uname = username;
            upass = userpass;
            // Uses the proxy from the system (Internet Explorer) settings, with the given network
            // credentials attached to it.
            proxy = WebProxy.GetDefaultProxy();
            proxy.Credentials = new NetworkCredential(username, userpass);
        }

        /// <summary>
        /// Constructeur avec proxy
        /// </summary>
        /// <param name="proxyAddress">Adresse du proxy</param>
        /// <param name="username">Identifiant utilisateur réseau</param>
        /// <param name="userpass">Mot de passe utilisateur réseau</param>
        public SqlNetConnector(string proxyAddress, string username, string userpass)
        {
            SetDataBaseOptions();
            hasProxy = true;
            this.proxyAddress = proxyAddress;
            uname = username;
            upass = userpass;
            // A malformed or relative address makes the Uri constructor throw, so no connector is
            // built.
            Uri tmpuri = new Uri(this.proxyAddress);
            proxy = new WebProxy();
            proxy.Address = tmpuri;
            proxy.Credentials = new NetworkCredential(username, userpass);
        }

        private string GetPath()
        {
            // database.xml and tmp.xml are resolved against the folder of the main assembly
            // module, not the current working directory.
            string executablePath = System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
            return Path.GetDirectoryName(executablePath);
        }

        /// <summary>
        /// Retrieve database options from the external file
        /// </summary>
        /// <returns>Database options in a strings array</returns>
        public string[] ReadDataBaseOptions()
        {
            // Index 0 is the server path and index 1 is the server name, taken from the first two
            // columns of the first row of the first table. Column order in the file therefore
            // decides the mapping.
            string[] dataBaseOptions = new string[2];
            DataSet tmp = new DataSet();
            try
            {
                tmp.ReadXml(GetPath()+"\\database.xml");
                dataBaseOptions[0] = tmp.Tables[0].Rows[0].ItemArray[0].ToString();
                dataBaseOptions[1] = tmp.Tables[0].Rows[0].ItemArray[1].ToString();
                return dataBaseOptions;
            }
            catch
            {
            }
            // A missing file, no rows or fewer than two columns all end here with null, and the
            // error is discarded.
            return null;
        }

        public void SetDataBaseOptions()
        {
            string[] tmp = new string[2];
            tmp = ReadDataBaseOptions();
            // Null means the options file could not be read, so the current values are left
            // untouched.
            if (tmp == null)
                return;
            serverPath = tmp[0];
            serverName = tmp[1];
        }

        /// <summary>
        /// Needs a constructor that created a proxy. With the parameterless one, proxy is null.
        /// </summary>
        public void SetProxyCredentials(string username, string userpass)
        {
            uname = username;
            upass = userpass;
            proxy.Credentials = new NetworkCredential(username, userpass);
        }
        /// <summary>
        /// Returns the proxy URI the system settings would use for a probe address. When that
        /// address bypasses the proxy, GetProxy returns the probe address itself. An empty string
        /// comes back only when no system proxy object exists.
        /// </summary>
        public string CheckProxy()
        {
            //Refresh proxy address
            ServicePointManager.Expect100Continue = false;
            IWebProxy proxy = WebRequest.GetSystemWebProxy();

            if (proxy != null)
            {
                Uri proxyURI = new Uri("http://www.proxycheck.example");
                proxyURI = WebRequest.GetSystemWebProxy().GetProxy(proxyURI);
                return proxyURI.AbsoluteUri;
            }
            return "";
        }
        /// <summary>
        /// Permet d'interroger un serveur pour savoir s'il est disponible
        /// </summary>
        /// <param name="strServer">Adresse du serveur à interroger</param>
        /// <returns>Disponibilité du serveur</returns>
        public Boolean ConnectionAvailable(string strServer)
        {
            try
            {
                // we don't need any special proxy, just the default i. e. the IE proxy, so we can put only the following line 
                // but you can create and add your own proxy if you need to
                ServicePointManager.Expect100Continue = false;
                HttpWebRequest reqFP = (HttpWebRequest)HttpWebRequest.Create(strServer);
                if (hasProxy)
                {
                    reqFP.Proxy = proxy;
                }
                
                // GetResponse throws WebException for error statuses, and those are caught below.
                // Only a non-200 success status reaches the false branch. Exceptions other than
                // WebException, such as a bad URI in Create, are not caught here.
                HttpWebResponse rspFP = (HttpWebResponse)reqFP.GetResponse();
                if (HttpStatusCode.OK == rspFP.StatusCode)
                {
                    // HTTP = 200 - Internet connection available, server online
                    rspFP.Close();
                    return true;
                }
                else
                {
                    // Other status - Server or connection not available
                    rspFP.Close();
                    return false;
                }
            }
            catch (WebException)
            {
                // Exception - connection not available
                return false;
            }
        }

        /// <summary>
        /// Méthode d'échange HTTP avec le serveur
        /// </summary>
        /// <param name="url">Adresse du serveur</param>
        /// <param name="data">Requete HTTP</param>
        /// <returns>Données de la réponse http à laa requête</returns>
        private String Post(String url, String data)
        {
            // The result is the trimmed body (empty for a success status other than 200) plus one
            // "\n", or exactly "Failed\n" after any exception. Callers compare against that exact
            // string.
            String retVal = "";
            // huge try/catch to protect
            try
            {
                // we don't need any special proxy, just the default i. e. the IE proxy, so we can put only the following line 
                // but you can create and add your own proxy if you need to 
                ServicePointManager.Expect100Continue = false;
                // Characters outside ASCII are turned into '?' by this encoding. ContentLength
                // below must equal this byte count.
                byte[] bytes = Encoding.ASCII.GetBytes(data);
                HttpWebRequest httpWReq =
                    (HttpWebRequest)WebRequest.Create(url);
                if (hasProxy)
                {
                    httpWReq.Proxy = proxy;
                }

                httpWReq.Method = "POST";
                httpWReq.ContentType = "application/x-www-form-urlencoded";
                // ContentLength has to be set before GetRequestStream and must match the bytes
                // actually written.
                httpWReq.ContentLength = bytes.Length;
                Stream RS = httpWReq.GetRequestStream();
                RS.Write(bytes, 0, bytes.Length);
                RS.Close();
                using (HttpWebResponse HW_Response = (HttpWebResponse)httpWReq.GetResponse())
                {
                    if (HW_Response.StatusCode == HttpStatusCode.OK)
                    {
                        Stream respStream = HW_Response.GetResponseStream();
                        StreamReader STR_Stream = new StreamReader(respStream);
                        retVal = STR_Stream.ReadToEnd();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.log("SqlNetConnector: error catched" + e.Message + " in Post");
                // This sentinel must stay identical to the string that SerialExistFromSql and
                // NewToolToSql test for.
                return "Failed\n";
            }
            // Example: a body of " OK \r\n" becomes "OK\n".
            return retVal.Trim()+"\n";
            
        }

        /// <summary>
        /// Méthode d'échange XML avec le serveur
        /// </summary>
        /// <param name="url">Adresse du serveur</param>
        /// <param name="xml">Données XML à envoyer</param>
        private String PostXml(String url, String xml)
        {
            // The body is sent as UTF-8. A WebException while sending or receiving is shown to the
            // user, and "\n" is returned.
            String retVal = null;

            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(xml);
            // Created outside the try, so an invalid URL throws to the caller instead of being
            // reported here.
            HttpWebRequest httpWReq = (HttpWebRequest)WebRequest.Create(url);
            try
            {
                // we don't need any special proxy, just the default i. e. the IE proxy, so we can put only the following line 
                // but you can create and add your own proxy if you need to 
                ServicePointManager.Expect100Continue = false;
                if (hasProxy)
                {
                    httpWReq.Proxy = proxy;
                }
              
                httpWReq.Method = "POST";
                httpWReq.ContentLength = bytes.Length;
                httpWReq.ContentType = "text/xml";

                using (Stream RS = httpWReq.GetRequestStream())
                {
                    RS.Write(bytes, 0, bytes.Length);
                }
            }
            catch (WebException exc)
            {
                MessageBox.Show(exc.Message);
                // "\n" is this method's empty result, which differs from Post's "Failed\n".
                return "\n";
            }

            try
            {
                using (HttpWebResponse response = (HttpWebResponse)httpWReq.GetResponse())
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        string message = String.Format("POST failed. Received HTTP {0}", response.StatusCode);
                        // ApplicationException is not a WebException, so it is not caught below
                        // and reaches the caller.
                        throw new ApplicationException(message);
                    }

                    // grab the response
                    Stream respStream = response.GetResponseStream();
                    StreamReader STR_Stream = new StreamReader(respStream);
                    retVal = STR_Stream.ReadToEnd();
                }
            }
            catch (WebException exc)
            {
                MessageBox.Show(exc.Message);
                return "\n";
            }

            // Example: a body of "<ok/>\r\n" becomes "<ok/>\n".
            return retVal.Trim()+"\n";

        }



        /// <summary>
        /// Envoi une demande de contenu XML de type spécifique au serveur et reçoit les données correspondantes.
        /// </summary>
        /// <param name="objectType">Type des données demandées au serveur: CalibrationDataCollection, CalibrationDataClass, ToolSetCollection, CalibrationSetCollection ou FactoryConfigurationCollection</param>
        /// <returns>Les données demandées sous forme Collection ou Class du type demandé</returns>
        public Object GetXMLfromSQL(String objectType)
        {
            // Returns the deserialized object for one of the five known type names. An unknown
            // name or any failure gives null, and a failure also shows the exception text.
            try
            {
                // This is a process-wide switch that stops HttpWebRequest from sending "Expect:
                // 100-continue" and waiting before the POST body. Every method here sets it again
                // before its request.
                ServicePointManager.Expect100Continue = false;

                //Set HTTP request message
                String data = "object=" + objectType;
                byte[] bytes = Encoding.ASCII.GetBytes(data);
                HttpWebRequest httpWReq =
                    (HttpWebRequest)WebRequest.Create(serverName + serverPath + "getXMLfromSQL.php");
                if (hasProxy)
                {
                    httpWReq.Proxy = proxy;
                }

                //Post request
                httpWReq.Method = "POST";
                httpWReq.ContentType = "application/x-www-form-urlencoded";
                httpWReq.ContentLength = bytes.Length;
                Stream RS = httpWReq.GetRequestStream();
                RS.Write(bytes, 0, bytes.Length);
                RS.Close();
                DataSet toRead = new DataSet();
                using (HttpWebResponse HW_Response = (HttpWebResponse)httpWReq.GetResponse())
                {
                    // Get response
                    StreamReader STR_Stream = new StreamReader(HW_Response.GetResponseStream());
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    // A response that contains a DOCTYPE makes the reader throw, and the catch
                    // below reports it. No external entities or DTDs are fetched.
                    readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                    readerSettings.XmlResolver = null;
                    toRead.ReadXml(XmlReader.Create(STR_Stream, readerSettings));
                }

                // Write to memory stream
                MemoryStream stream = new System.IO.MemoryStream();
                // Needs at least one table in the response, otherwise indexing throws and the
                // catch returns null.
                toRead.Tables[0].DataSet.WriteXml(stream);
                StreamWriter write = new StreamWriter(stream);
                // WriteXml leaves the position at the end, so this seek rewinds the stream and
                // LoadFromXML reads from the first byte.
                write.BaseStream.Seek(0, SeekOrigin.Begin);
                write.WriteLine("<?xml version=\"1.0\"?>");

                // Return CalibrationDataCollection Object
                if (objectType == "CalibrationDataCollection")
                {
                    CalibrationDataCollection caldata = new CalibrationDataCollection();
                    caldata = CalibrationDataCollection.LoadFromXML(stream);
                    stream.Close();
                    return caldata;
                }

                // Return CalibrationDataClass Object
                if (objectType == "CalibrationDataClass")
                {
                    CalibrationDataClass caldata = new CalibrationDataClass();
                    caldata = CalibrationDataClass.LoadFromXML(stream);
                    stream.Close();
                    return caldata;
                }

                // Return ToolSetCollection Object
                if (objectType == "ToolSetCollection")
                {
                    // The name "ToolSetCollection" maps to SettingsCollection, not to a class of
                    // that name.
                    SettingsCollection caldata = new SettingsCollection();
                    caldata = SettingsCollection.LoadFromXML(stream);
                    stream.Close();
                    return caldata;
                }

                // Return CalibrationSetCollection Object
                if (objectType == "CalibrationSetCollection")
                {
                    CalibrationSetCollection caldata = new CalibrationSetCollection();
                    caldata = CalibrationSetCollection.LoadFromXML(stream);
                    stream.Close();
                    return caldata;
                }

                // Return FactoryConfigurationCollection Object
                if (objectType == "FactoryConfigurationCollection")
                {
                    FactoryConfigurationCollection caldata = new FactoryConfigurationCollection();
                    caldata = FactoryConfigurationCollection.LoadFromXML(stream);
                    stream.Close();
                    return caldata;
                }


                //close stream
                stream.Close();

                // An unrecognised objectType returns null without any message.
                return null;
            }
            catch (Exception excep)
            {
                // Callers receive null after this, so a cast result must be checked before use.
                MessageBox.Show(excep.ToString());
            }
            return null;
        }

        /// <summary>
        /// The record is written to tmp.xml and read back through a DataSet to get GetXml's form of
        /// it. The extra fields are then spliced into that text.
        /// </summary>
        public String CalibrationDataToSql(CalibrationDataClass doc, String id, String strength, String leakage_min, String leakage_max)
        {
            // Serialize CaldataClass to a XML string
            CalibrationDataCollection calCol = new CalibrationDataCollection();
            calCol.Add(doc);
            // FileMode.Truncate requires tmp.xml to already exist next to the executable. All the
            // *ToSql methods share this one file.
            FileStream stream = new FileStream(GetPath() + "\\tmp.xml", FileMode.Truncate);
            calCol.SaveAsXML(stream);
            stream.Close();

            DataSet toSQL = new DataSet();
            toSQL.ReadXml(GetPath() + "\\tmp.xml");
            string tmpXml = toSQL.GetXml();

            // Add additional data
            string insert = "\r\n<serialid>" + id + "</serialid>";
            insert += "\r\n<dataStrength>" + strength + "</dataStrength>";
            insert += "\r\n<dataLeakage_min>" + leakage_min + "</dataLeakage_min>";
            insert += "\r\n<dataLeakage_max>" + leakage_max + "</dataLeakage_max>";


            string obj;
            obj = "<CalibrationDataClass>";
            // The extra elements become the first children of the first record. This needs the
            // opening tag to appear exactly as "<CalibrationDataClass>" with no attributes. The
            // values are inserted as raw text.
            tmpXml = tmpXml.Insert(tmpXml.IndexOf(obj, 0) + obj.Length, insert);

            // Sent XML string to SQLserver for database update
            return PostXml(serverName + serverPath + "CalibrationDataToSQL.php", tmpXml);

        }

        /// <summary>
        /// Same tmp.xml round trip as CalibrationDataToSql, with no extra fields. Only the target
        /// script differs from CalibrationSetChangeSql.
        /// </summary>
        public String CalibrationSetToSql(CalibrationSetClass doc)
        {
            // Serialize doc to a XML string
            CalibrationSetCollection calCol = new CalibrationSetCollection();
            calCol.Add(doc);
            FileStream stream = new FileStream(GetPath() + "\\tmp.xml", FileMode.Truncate);
            calCol.SaveAsXML(stream);
            stream.Close();

            DataSet toSQL = new DataSet();
            toSQL.ReadXml(GetPath() + "\\tmp.xml");
            string tmpXml = toSQL.GetXml();
                        
            // Sent XML string to SQLserver for database update
            return PostXml(serverName + serverPath + "CalibrationSetToSQL.php", tmpXml);
        }

        /// <summary>
        /// Identical serialization to CalibrationSetToSql; only the server script differs.
        /// </summary>
        public String CalibrationSetChangeSql(CalibrationSetClass doc)
        {
            // Serialize doc to a XML string
            CalibrationSetCollection calCol = new CalibrationSetCollection();
            calCol.Add(doc);
            FileStream stream = new FileStream(GetPath() + "\\tmp.xml", FileMode.Truncate);
            calCol.SaveAsXML(stream);
            stream.Close();

            DataSet toSQL = new DataSet();
            toSQL.ReadXml(GetPath() + "\\tmp.xml");
            string tmpXml = toSQL.GetXml();

            // Sent XML string to SQLserver for database update
            return PostXml(serverName + serverPath + "CalibrationSetChangeSQL.php", tmpXml);
        }

        /// <summary>
        /// Same round trip for a factory configuration. The Change variant below differs only by
        /// its script.
        /// </summary>
        public String FactorySetToSql(FactoryConfigurationClass doc)
        {
            // Serialize doc to a XML string
            FactoryConfigurationCollection calCol = new FactoryConfigurationCollection();
            calCol.Add(doc);
            FileStream stream = new FileStream(GetPath() + "\\tmp.xml", FileMode.Truncate);
            calCol.SaveAsXML(stream);
            stream.Close();

            DataSet toSQL = new DataSet();
            toSQL.ReadXml(GetPath() + "\\tmp.xml");
            string tmpXml = toSQL.GetXml();

            // Sent XML string to SQLserver for database update
            return PostXml(serverName + serverPath + "FactorySetToSQL.php", tmpXml);
        }

        public String FactorySetChangeSql(FactoryConfigurationClass doc)
        {
            // Serialize doc to a XML string
            FactoryConfigurationCollection calCol = new FactoryConfigurationCollection();
            calCol.Add(doc);
            FileStream stream = new FileStream(GetPath() + "\\tmp.xml", FileMode.Truncate);
            calCol.SaveAsXML(stream);
            stream.Close();

            DataSet toSQL = new DataSet();
            toSQL.ReadXml(GetPath() + "\\tmp.xml");
            string tmpXml = toSQL.GetXml();

            // Sent XML string to SQLserver for database update
            return PostXml(serverName + serverPath + "FactorySetChangeSQL.php", tmpXml);
        }

        /// <summary>
        /// Like CalibrationDataToSql, but it adds a version element and inserts after the first
        /// "&lt;SettingsClass&gt;" tag.
        /// </summary>
        public String ToolDataToSql(SettingsClass doc, String id, String ver, String strength, String leakage_min, String leakage_max)
        {
            // Serialize doc to a XML string
            SettingsCollection calCol = new SettingsCollection();
            calCol.Add(doc);
            FileStream stream = new FileStream(GetPath() + "\\tmp.xml", FileMode.Truncate);
            calCol.SaveAsXML(stream);
            stream.Close();

            DataSet toSQL = new DataSet();
            toSQL.ReadXml(GetPath() + "\\tmp.xml");
            string tmpXml = toSQL.GetXml();

            // Add additional data
            string insert = "\r\n<serialid>" + id + "</serialid>";
            insert += "\r\n<version>" + ver + "</version>";
            insert += "\r\n<dataStrength>" + strength + "</dataStrength>";
            insert += "\r\n<dataLeakage_min>" + leakage_min + "</dataLeakage_min>";
            insert += "\r\n<dataLeakage_max>" + leakage_max + "</dataLeakage_max>";


            string obj;
            obj = "<SettingsClass>";
            tmpXml = tmpXml.Insert(tmpXml.IndexOf(obj, 0) + obj.Length, insert);

            // Sent XML string to SQLserver for database update
            return PostXml(serverName + serverPath + "ToolDataToSQL.php", tmpXml);
        }


        /// <summary>
        /// Same round trip for tool settings, with no extra fields. The Change variant below
        /// differs only by its script.
        /// </summary>
        public String ToolSetToSql(SettingsClass doc)
        {
            // Serialize doc to a XML string
            SettingsCollection calCol = new SettingsCollection();
            calCol.Add(doc);
            FileStream stream = new FileStream(GetPath() + "\\tmp.xml", FileMode.Truncate);
            calCol.SaveAsXML(stream);
            stream.Close();

            DataSet toSQL = new DataSet();
            toSQL.ReadXml(GetPath() + "\\tmp.xml");
            string tmpXml = toSQL.GetXml();

            // Sent XML string to SQLserver for database update
            return PostXml(serverName + serverPath + "ToolSetToSQL.php", tmpXml);
        }

        public String ToolSetChangeSql(SettingsClass doc)
        {
            // Serialize doc to a XML string
            SettingsCollection calCol = new SettingsCollection();
            calCol.Add(doc);
            FileStream stream = new FileStream(GetPath() + "\\tmp.xml", FileMode.Truncate);
            calCol.SaveAsXML(stream);
            stream.Close();

            DataSet toSQL = new DataSet();
            toSQL.ReadXml(GetPath() + "\\tmp.xml");
            string tmpXml = toSQL.GetXml();

            // Sent XML string to SQLserver for database update
            return PostXml(serverName + serverPath + "ToolSetChangeSQL.php", tmpXml);
        }

        /// <summary>
        /// Check if an C number exist in database
        /// </summary>
        public Boolean SerialExistFromSql(String id)
        {
            // Any reply other than "Failed\n" counts as true, whatever the body says, so only a
            // failed exchange gives false.
            String result = Post(serverName + serverPath + "existIDfromSQL.php", "id=" + WebUtility.UrlEncode(id));

            if (result != "Failed\n")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Register new tool name in database
        /// </summary>
        public Boolean NewToolToSql(String id, String name, String version)
        {
            // Registration goes to the NewUserToSQL script with id, name and ver form fields,
            // each URL-encoded.
            String result = Post(serverName + serverPath + "NewUserToSQL.php", "id=" + WebUtility.UrlEncode(id) + "&name=" + WebUtility.UrlEncode(name) + "&ver=" + WebUtility.UrlEncode(version));

            if (result != "Failed\n")
            {
                return true;
            }
            return false;
        }

        public String getAccessCode(String login)
        {
            // Reachability is tested against the bare server name before the real request. The
            // returned text keeps Post's trailing "\n" or is "Failed\n".
            if (ConnectionAvailable(serverName))
            {
                String result = Post(serverName + serverPath + "GetEncrypted.php", "login=" + login);
                return result;
            }
            else
            {
                // The language is matched by substring in the order fr, de, it, es, and the first
                // match wins. English is the fallback.
                if (Properties.Settings.Default.language.Contains("fr"))
                    MessageBox.Show("Connexion au serveur de données impossible!", "Connexion Réseau", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else if (Properties.Settings.Default.language.Contains("de"))
                    MessageBox.Show("Verbindung zum Datenserver unmöglich!", "Netzwerkverbindung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else if (Properties.Settings.Default.language.Contains("it"))
                    MessageBox.Show("Connessione al server di dati impossibile!", "Connessione di rete", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else if (Properties.Settings.Default.language.Contains("es"))
                    MessageBox.Show("La conexión al servidor de datos imposible!", "Conexión de red", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else MessageBox.Show("Database Server connection impossible!", "Network Connection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // An empty string means the server was unreachable, which callers can tell apart from
            // "Failed\n".
            return "";
        }

        public String RegisterUser(String toRegister)
        {
            // Same reachability check and return convention as getAccessCode. toRegister must
            // already be a URL-encoded form body.
            if (ConnectionAvailable(serverName))
            {
                String result = Post(serverName + serverPath + "RegisterUserToSQL.php", toRegister);
                return result;
            }
            else
            {
                if (Properties.Settings.Default.language.Contains("fr"))
                    MessageBox.Show("Connexion au serveur de données impossible!", "Connexion Réseau", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else if (Properties.Settings.Default.language.Contains("de"))
                    MessageBox.Show("Verbindung zum Datenserver unmöglich!", "Netzwerkverbindung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else if (Properties.Settings.Default.language.Contains("it"))
                    MessageBox.Show("Connessione al server di dati impossibile!", "Connessione di rete", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else if (Properties.Settings.Default.language.Contains("es"))
                    MessageBox.Show("La conexión al servidor de datos imposible!", "Conexión de red", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else MessageBox.Show("Database Server connection impossible!", "Network Connection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return "";
        }

        /// <summary>
        /// Provide a confirmation window and update SetXML and CalXML local file from server database
        /// </summary>
        public void SynchronizeDatabase()
        {
            // Check for network availability
            if (ConnectionAvailable(serverName))
            {
                //Ask for confirmation
                string msg = "Are you sure you want to synchronize with database?";
                // These are separate ifs, so a later match overrides an earlier one, unlike the
                // else-if chains where the first match wins.
                if (Properties.Settings.Default.language.Contains("fr")) { msg = "Etes vous sûr de vouloir synchroniser avec la base de données?"; }
                if (Properties.Settings.Default.language.Contains("de")) { msg = "Sind Sie sicher, dass Sie mit der Datenbank synchronisieren?"; }
                if (Properties.Settings.Default.language.Contains("it")) { msg = "Sei sicuro che si desidera sincronizzare con il database?"; }
                if (Properties.Settings.Default.language.Contains("es")) { msg = "¿Está seguro de que desea sincronizar con la base de datos?"; }
                DialogResult result = MessageBox.Show(msg, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                SettingsCollection toolSetCol = new SettingsCollection();
                // Proceed synchronization if yes
                if (result == DialogResult.Yes)
                {
                    // Get ToolSet from database
                    toolSetCol = (SettingsCollection)GetXMLfromSQL("ToolSetCollection");
                    // FileMode.Truncate needs the parameter file to exist, and its contents are
                    // replaced by the server copy; a failed download (null, already reported)
                    // leaves the file as it is.
                    if (toolSetCol != null)
                    {
                        FileStream stream = new FileStream(Properties.Settings.Default.parameterPath, FileMode.Truncate);
                        toolSetCol.SaveAsXML(stream);
                        stream.Close();
                    }

                    // Get CalibrationSet from database
                    string calsetPath = Properties.Settings.Default.parameterPath;
                    // The calibration file name is derived from the parameter path, for example
                    // "params.xml" becomes "paramsCalibration.xml". ".xml" must appear after the
                    // first character, or Insert throws.
                    string calsetName = calsetPath.Insert(calsetPath.IndexOf(".xml", 1), "Calibration");
                    CalibrationSetCollection calSetCol = new CalibrationSetCollection();
                    calSetCol = (CalibrationSetCollection)GetXMLfromSQL("CalibrationSetCollection");
                    if (calSetCol != null)
                    {
                        FileStream stream2 = new FileStream(calsetName, FileMode.Truncate);
                        calSetCol.SaveAsXML(stream2);
                        stream2.Close();
                    }
                }
            }
            else
            {

                if (Properties.Settings.Default.language.Contains("fr"))
                    MessageBox.Show("Connexion au serveur de données impossible!", "Connexion Réseau", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else if (Properties.Settings.Default.language.Contains("de"))
                    MessageBox.Show("Verbindung zum Datenserver unmöglich!", "Netzwerkverbindung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else if (Properties.Settings.Default.language.Contains("it"))
                    MessageBox.Show("Connessione al server di dati impossibile!", "Connessione di rete", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else if (Properties.Settings.Default.language.Contains("es"))
                    MessageBox.Show("La conexión al servidor de datos imposible!", "Conexión de red", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else MessageBox.Show("Database Server connection impossible!", "Network Connection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}

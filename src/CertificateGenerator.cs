/*
 * Turns one crimping-tool history record into a printed certificate of operation, and into CSV or
 * XLS exports of the same data. Each public entry point first asks for a target path through a
 * SaveFileDialog and does nothing unless that dialog returns OK. CreateCertificate lays out page 1
 * from the operator's and worksite's contact data and places the tables built by CreateTableTool
 * and CreateTableHistoryCycles. It then appends detail pages, filled by CreateTableDetailCycles in
 * blocks of 32 records. Each label's language is chosen when it is written, by testing the
 * language setting for "fr", "de", "it" and "es" in that order, with English as the fallback.
 */
using System;
using System.Text;  
using sharpPDF; //to import PDF generator object  
using sharpPDF.Enumerators; //to import PDF predefined enumerated data types  
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Reflection; //to get application location 
using System.Globalization; //for date to string conversions

namespace CrimpControlSoftware
{
    /// <summary>
    /// The class holds no fields, so calls do not depend on one another. Every method reads
    /// Properties.Settings.Default.language again for each label, so a changed setting applies to
    /// the next export without any reset. The else-if chains match by substring and stop at the
    /// first hit. A setting such as "fr-CA" therefore selects French, and one such as "de-DE"
    /// selects German.
    /// </summary>
    public static class CertificateGenerator
    {
        ///main function to generate pdf file with test results
        public static void CreateCertificate(DeviceDocument ToolDoc, HistoryRecordClass history, UserDataClass userdata)
        {                 
            // The whole certificate is built in memory and written to disk only by the final
            // createPDF call. If the dialog is cancelled, no PDF object is created and no file is
            // touched. The tool data printed here comes from history, and the contact data comes
            // from userdata and history.worksite.
            SaveFileDialog savefiledialog = new SaveFileDialog();
            // The filter offers a single "PDF Report" entry, so the dialog lists only .pdf files.
            savefiledialog.Filter = "PDF Report|*.pdf";
            // DefaultExt supplies the extension when the user types a name without one, so
            // "report" is saved as "report.pdf".
            savefiledialog.DefaultExt = ".pdf";
            // Any result other than OK skips the whole body, including closing the dialog without
            // choosing a file.
            if (savefiledialog.ShowDialog() == DialogResult.OK)
            {
                //Process to get the logo picture which should be in the same folder as application file.
                string exeLocation = Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
                // The logo is looked up beside the assembly's first module rather than in the
                // current working directory. This means the logo is found next to the program file
                // wherever the program was started from.
                string exePath     = Path.GetDirectoryName(exeLocation);//get the path of the executable file to access to one of the folder files
                string LogoPicture = Path.Combine(exePath, "logo.bmp");//get the logo picture file name (Image.FromFile takes no backslash path under Mono)
               
                //Create the PDF object.  2 first params are pdf properties title and author
                string doc_title = "Certificate of Operation";
                // Unlike the else-if chains used for the page labels, these four tests run in
                // sequence, and each match overwrites the one before. If the setting contains
                // several codes, the last match wins. A setting containing both "fr" and "es"
                // would give a Spanish title with French page labels.
                if (Properties.Settings.Default.language.Contains("fr")) { doc_title = "Certification de Fonctionnement"; }
                if (Properties.Settings.Default.language.Contains("de")) { doc_title = "Zertifizierung der Operation"; }
                if (Properties.Settings.Default.language.Contains("it")) { doc_title = "Certificazione di Funzionamento"; }
                if (Properties.Settings.Default.language.Contains("es")) { doc_title = "Certificación de Operación"; }

                // The title chosen above becomes a property of the PDF document. It is separate
                // from the heading text drawn on the page, which has its own language chain
                // further down.
                pdfDocument pdf = new pdfDocument(doc_title, "Example Tools", false);
                // This page is added before any detail page, so it becomes page 1. It carries the
                // header, the contact blocks, both summary tables, the conformity statement, the
                // remarks and the signature label.
                pdfPage page = pdf.addPage(); //add page
                  
                //add the logo
                FileInfo fl = new FileInfo(LogoPicture);
                // A missing logo does not stop the certificate. The page is built without the
                // image, and the user gets a warning box that names the full path that was
                // searched. The same FileInfo is tested again for each detail page, so with no
                // logo file the warning appears once per page.
                if (fl.Exists)
                {
                  // The logo is placed at x 350, y 660, to the right of the header block, which
                  // runs at x 80 from y 720 down to y 660.
                  page.addImage(System.Drawing.Image.FromFile(LogoPicture), 350, 660);
                }
                else
                {
                    // The warning follows the same fr, de, it, es, English order as the labels.
                    // MessageBox.Show waits until the box is closed, and the method then continues
                    // building the page.
                    if (Properties.Settings.Default.language.Contains("fr"))
                      MessageBox.Show("Logo introuvable: " + LogoPicture + " n'existe pas.",
                        "Erreur PDF", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    else if (Properties.Settings.Default.language.Contains("de"))
                      MessageBox.Show("Das Logo " + LogoPicture + " ist gefunden. Es existiert nicht.",
                        "Fehler PDF", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    else if (Properties.Settings.Default.language.Contains("it"))
                      MessageBox.Show("Il logo " + LogoPicture + " è stato trovato. E non esiste.",
                        "Errore PDF", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    else if (Properties.Settings.Default.language.Contains("es"))
                      MessageBox.Show("El logotipo " + LogoPicture + " se encuentra. No existe.",
                        "Error PDF", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    else
                        MessageBox.Show("Logo not found: " + LogoPicture + " does not exist.",
                        "Error PDF", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                //Certificate of operation header
                if (Properties.Settings.Default.language.Contains("fr"))
                {
                  // The header block uses the same coordinates on every page. Labels sit at x 80
                  // and values at x 185, so a label has to end before x 185 to avoid running into
                  // its value. Y grows upward on the page, as the title at 720 and the page number
                  // at 20 show.
                  page.addText("Certificat de fonctionnement", 80, 720, predefinedFont.csHelveticaBold, 18, new pdfColor(predefinedColor.csBlack));
                  page.addText("Date du chantier", 80, 680, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                  // history.historydate is printed exactly as stored. The certificate date on the
                  // next line is today's date, formatted in the current culture's short date
                  // format. The two dates are therefore formatted independently of each other.
                  page.addText(history.historydate, 185, 680, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                  page.addText("Date du certificat", 80, 660, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                  page.addText(DateTime.Today.Date.ToShortDateString(), 185, 660, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                }
                else if (Properties.Settings.Default.language.Contains("de"))
                {
                  page.addText("Betriebszertifikat", 80, 720, predefinedFont.csHelveticaBold, 18, new pdfColor(predefinedColor.csBlack));
                  page.addText("Datum der Baustelle", 80, 680, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                  page.addText(history.historydate, 185, 680, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                  page.addText("Datum der Zertifikat", 80, 660, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                  page.addText(DateTime.Today.Date.ToShortDateString(), 185, 660, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                }
                else if (Properties.Settings.Default.language.Contains("it"))
                {
                  page.addText("Certificato di funzionamento", 80, 720, predefinedFont.csHelveticaBold, 18, new pdfColor(predefinedColor.csBlack));
                  page.addText("Data di cantiere", 80, 680, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                  page.addText(history.historydate, 185, 680, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                  page.addText("Data di certificato", 80, 660, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                  page.addText(DateTime.Today.Date.ToShortDateString(), 185, 660, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                }
                else if (Properties.Settings.Default.language.Contains("es"))
                {
                  page.addText("Certificado de Operación", 80, 720, predefinedFont.csHelveticaBold, 18, new pdfColor(predefinedColor.csBlack));
                  page.addText("Fecha de sito de trabajo", 80, 680, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                  page.addText(history.historydate, 185, 680, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                  page.addText("Fecha de Certificado", 80, 660, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                  page.addText(DateTime.Today.Date.ToShortDateString(), 185, 660, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                }
                else
                {
                  // This branch runs whenever the setting contains none of the four codes. English
                  // is also the language used by every other fallback branch in this class.
                  page.addText("Certificate of operation", 80, 720, predefinedFont.csHelveticaBold, 18, new pdfColor(predefinedColor.csBlack));
                  page.addText("Date of worksite", 80, 680, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                  page.addText(history.historydate, 185, 680, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                  page.addText("Date of certificate", 80, 660, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                  page.addText(DateTime.Today.Date.ToShortDateString(), 185, 660, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                }

                //Operator
                if (Properties.Settings.Default.language.Contains("fr"))
                  page.addText("Opérateur: " + userdata.firstname + " " + userdata.lastname, 80, 600, predefinedFont.csHelveticaBold, 14, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("de"))
                  page.addText("Opérateur: " + userdata.firstname + " " + userdata.lastname, 80, 600, predefinedFont.csHelveticaBold, 14, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("it"))
                  page.addText("Opérateur: " + userdata.firstname + " " + userdata.lastname, 80, 600, predefinedFont.csHelveticaBold, 14, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("es"))
                  page.addText("Opérateur: " + userdata.firstname + " " + userdata.lastname, 80, 600, predefinedFont.csHelveticaBold, 14, new pdfColor(predefinedColor.csBlack));
                else
                  page.addText("Operator: " + userdata.firstname + " " + userdata.lastname, 80, 600, predefinedFont.csHelveticaBold, 14, new pdfColor(predefinedColor.csBlack)); 

                page.addText(userdata.company, 80, 570, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                page.addText(userdata.company_address1, 80, 550, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));

                // index counts how many optional address lines have been left out so far, and each
                // one left out moves every later line up by 20 points. With address2 and address3
                // both empty, index ends at 2, so the zip/city line lands at 490 + 40 = 530, mail
                // at 510 and phone at 490. With both lines filled, those three lines sit at 490,
                // 470 and 450.
                int index = 0;
                // An address line counts as absent only when its string has length zero. Length is
                // read directly, so company_address2 and company_address3 have to hold strings,
                // not null.
                if (userdata.company_address2.Length != 0)
                {
                    page.addText(userdata.company_address2, 80, 530, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                }
                else
                {
                    index++;
                }
                if (userdata.company_address3.Length != 0)
                {
                    // When address2 was empty, index is already 1, so this line moves from 510 up
                    // to 530 and takes address2's place.
                    page.addText(userdata.company_address3, 80, 510 + 20 * index, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                }
                else
                {
                    index++;
                }
                // Zip and city are always joined by a space. The country is added after " - " only
                // when it differs from the empty string. For example, "75001", "Paris" and
                // "France" print as "75001 Paris - France".
                string line1 = userdata.company_zip+" "+userdata.company_city;
                if (userdata.company_country != "") { line1 = line1 + " - " + userdata.company_country; }
                // This line and the mail and phone lines below are offset by 20 × index, so they
                // close up after any empty address lines.
                page.addText(line1, 80, 490 + 20 * index, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                
                // The "mail: " prefix is the same in every language, unlike the phone prefix that
                // follows it.
                page.addText("mail: " + userdata.mail, 80, 470 + 20 * index, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                
                // The phone line always sits 20 points below the mail line, at 450 + 20 × index.
                // It is the lowest line of the operator block, reaching at most 450 when every
                // address line is filled.
                if (Properties.Settings.Default.language.Contains("fr"))
                  page.addText("téléphone: " + userdata.phone, 80, 450 + 20 * index, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("de"))
                  page.addText("Telefone: " + userdata.phone, 80, 450 + 20 * index, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("it"))
                  page.addText("Telefono: " + userdata.phone, 80, 450 + 20 * index, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("es"))
                  page.addText("Teléfono: " + userdata.phone, 80, 450 + 20 * index, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                else
                  page.addText("phone: " + userdata.phone, 80, 450 + 20 * index, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));

                // The tool table is anchored at x 300, y 580, to the right of the operator block,
                // which starts at x 80. CreateTableTool returns an unplaced table, and this call
                // gives it its position.
                page.addTable(CreateTableTool(history), 300, 580);
                                                                            
                //Worksite
                if (Properties.Settings.Default.language.Contains("fr"))
                  page.addText("Chantier", 80, 420, predefinedFont.csHelveticaBold, 14, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("de"))
                  page.addText("Baustelle", 80, 420, predefinedFont.csHelveticaBold, 14, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("it"))
                  page.addText("Cantiere", 80, 420, predefinedFont.csHelveticaBold, 14, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("es"))
                  page.addText("Sito de Trabajo", 80, 420, predefinedFont.csHelveticaBold, 14, new pdfColor(predefinedColor.csBlack));
                else
                  page.addText("Work Site", 80, 420, predefinedFont.csHelveticaBold, 14, new pdfColor(predefinedColor.csBlack));

                // The worksite block mirrors the operator block 180 points lower. The company name
                // is at 390 and the first address line at 370, then the same shifting of optional
                // lines runs from 350 downward.
                page.addText(history.worksite.company_name, 80, 390, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                page.addText(history.worksite.company_address1, 80, 370, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));

                // index must be reset here, or shifts carried over from the operator block would
                // move the worksite lines as well. For example, if the operator's address3 were
                // empty (index 1) and no reset happened, the worksite zip line would land at 330
                // instead of 310, even with both worksite address lines present.
                index = 0;
                // Same rule as for the operator: a zero-length company_address2 frees y 350 for
                // address3, and every later line moves up by 20 points.
                if (history.worksite.company_address2.Length != 0)
                {
                    page.addText(history.worksite.company_address2, 80, 350, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                }
                else
                {
                    index++;
                }
                if (history.worksite.company_address3.Length != 0)
                {
                    page.addText(history.worksite.company_address3, 80, 330 + 20 * index, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                }
                else
                {
                   index++;
                }
                // The country is appended only when it differs from the empty string, exactly as
                // on the operator side. An empty zip and city still leave a single space on the
                // line.
                string line2 = history.worksite.company_zip+" "+history.worksite.company_city;
                if (history.worksite.company_country != "") { line2 = line2 + " - " + history.worksite.company_country; }
                page.addText(line2, 80, 310 + 20 * index, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));

                // Worked positions: with both worksite address lines filled, mail is at 290 and
                // phone at 270. With both empty, mail is at 330 and phone at 310.
                page.addText("mail: " + history.worksite.mail, 80, 290 + 20 * index, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                
                // The phone prefix is translated per language, using the same fr, de, it, es order
                // as every other label.
                if (Properties.Settings.Default.language.Contains("fr"))
                  page.addText("téléphone: " + history.worksite.phone, 80, 270 + 20 * index, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("de"))
                  page.addText("telefone: " + history.worksite.phone, 80, 270 + 20 * index, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("it"))
                  page.addText("telefono: " + history.worksite.phone, 80, 270 + 20 * index, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("es"))
                  page.addText("teléfono: " + history.worksite.phone, 80, 270 + 20 * index, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                else
                  page.addText("phone: " + history.worksite.phone, 80, 270 + 20 * index, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack)); 
                
                // The summary of record counts is placed at x 300, y 400, beside the worksite
                // block, just as the tool table sits beside the operator block.
                page.addTable(CreateTableHistoryCycles(history), 300, 400);
                                                                
                // The statement is held in three strings, each drawn as its own line, so a changed
                // translation has to be split across all three.
                string statement_conform1 = "";
                string statement_conform2 = "";
                string statement_conform3 = "";

                // Whichever branch runs, all three strings are filled, so the three addText calls
                // below never receive a stale value from another language.
                if (Properties.Settings.Default.language.Contains("fr"))
                {
                  statement_conform1 = "Le sertissage est dit conforme si et seulement si celui-ci est réalisé conformément aux normes et règles de l'art :";
                  statement_conform2 = "connexion à sertir, conducteur et outil de sertissage correctement adaptées à l'utilisation, opérateur correctement formé aux techniques";
                  statement_conform3 = "de sertissage. Ce rapport ne saurait remplacer un contrôle par l'opérateur de son travail.";
                }
                else if (Properties.Settings.Default.language.Contains("de"))
                {
                  statement_conform1 = "Crimp wird gesagt, konsistent, wenn und nur wenn sie in Übereinstimmung mit den Normen und Regeln der Technik durchgeführt wird:";
                  statement_conform2 = "Crimp-Verbindung, Dirigent und Crimpzange richtig angepasst zu bedienen, Bediener richtig in die Techniken der Nester geschult.";
                  statement_conform3 = "Dieser Bericht ersetzt nicht das Bedienen von seiner Arbeit.";
                }
                else if (Properties.Settings.Default.language.Contains("it"))
                {
                  statement_conform1 = "Pinza è detto consistente se e solo se è condotta in conformità con le norme e le regole dell'arte:";
                  statement_conform2 = "connessione a crimpare, direttore d'orchestra e attrezzo di piegatura correttamente adattato da usare, operatore adeguatamente addestrato";
                  statement_conform3 = "nelle tecniche di aggraffatura. Tale relazione non può sostituire il comando del suo lavoro.";
                }
                else if (Properties.Settings.Default.language.Contains("es"))
                {
                  statement_conform1 = "Se dice que prensa consistente si y sólo si se lleva a cabo de acuerdo con las normas y reglas del arte:";
                  statement_conform2 = "la conexión engastada, conductor y herramienta que prensa convenientemente adaptados para usar, el operador debidamente capacitado en ";
                  statement_conform3 = "las técnicas de engaste. Ese informe no sustituye el control del operador de su obra.";
                }
                else
                {
                  statement_conform1 = "Crimp is said conform if and only if this one has been achieved in compliance with norms and state of the art:";
                  statement_conform2 = "crimping connection, conductor and crimping tool are correctly adapted to usage, operator is trained to crimping.";
                  statement_conform3 = "This report cannot replace a control of the job by the operator himself.";
                }

                //Add information for conformity layer
                page.addText(statement_conform1, 80, 230, predefinedFont.csHelvetica, 8, new pdfColor(predefinedColor.csBlack));
                // The three statement lines sit 15 points apart, at 230, 215 and 200, in 8-point
                // text. All three lie within the gray-bordered box drawn below, which spans from y
                // 182 upward with a height of 65.
                page.addText(statement_conform2, 80, 215, predefinedFont.csHelvetica, 8, new pdfColor(predefinedColor.csBlack));
                page.addText(statement_conform3, 80, 200, predefinedFont.csHelvetica, 8, new pdfColor(predefinedColor.csBlack));

                //Conformity box
                page.drawRectangle(80, 182, 553, 65, new pdfColor(predefinedColor.csGray), new pdfColor(predefinedColor.csWhite));

                //Remarks lables
                if (Properties.Settings.Default.language.Contains("fr"))
                  page.addText("Remarques", 85, 170, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("de"))
                  page.addText("Aufzeichnungen", 85, 170, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("it"))
                  page.addText("Note", 85, 170, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("es"))
                  page.addText("Notas", 85, 170, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                else
                  page.addText("Remarks", 85, 170, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));


                // Each remark's position depends on its index in the array, not on how many
                // remarks were printed. A null entry therefore leaves its 15-point slot blank.
                // Entry 0 sits at y 150 and entry 3 at y 105. history.remarks must be an array,
                // since its Length is read here.
                for (int i = 0; i < history.remarks.Length; i++)
                {
                    // Null entries are skipped, so an array that is only partly filled prints just
                    // the entries that are set, each at the position of its own index.
                    if (history.remarks[i] != null)
                    {
                        page.addText(history.remarks[i], 95, 150 - 15 * (i), predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                    }
                }
                //Signature
                if (Properties.Settings.Default.language.Contains("fr"))
                    page.addText("Signature", 450, 50, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("de"))
                    page.addText("Signature", 450, 50, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("it"))
                    page.addText("Firma", 450, 50, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("es"))
                    page.addText("Firma", 450, 50, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                else
                    page.addText("Signature", 450, 50, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));


                //Page Number
                // One detail page per 64 crimps or part of it: 64 crimps give one, none give none.
                int nb_extra_pages = (history.historic.Count + 63) / 64;
                
                // The total page count is the number of extra pages plus one. For example, 130
                // records give (130 + 63) / 64 = 3 detail pages, so page 1 reads "1/4".
                if (Properties.Settings.Default.language.Contains("fr"))
                    page.addText("Page 1/" + (nb_extra_pages + 1).ToString() , 550, 20, predefinedFont.csHelveticaBold, 8, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("de"))
                    page.addText("Seite 1/" + (nb_extra_pages + 1).ToString(), 550, 20, predefinedFont.csHelveticaBold, 8, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("it"))
                    page.addText("Pagina 1/" + (nb_extra_pages + 1).ToString(), 550, 20, predefinedFont.csHelveticaBold, 8, new pdfColor(predefinedColor.csBlack));
                else if (Properties.Settings.Default.language.Contains("es"))
                    page.addText("Página 1/" + (nb_extra_pages + 1).ToString(), 550, 20, predefinedFont.csHelveticaBold, 8, new pdfColor(predefinedColor.csBlack));
                else
                    page.addText("Page 1/" + (nb_extra_pages + 1).ToString(), 550, 20, predefinedFont.csHelveticaBold, 8, new pdfColor(predefinedColor.csBlack));
                
                // Extra pages are added only when there is at least one crimp, so an empty history
                // gives a single-page PDF labelled "1/1".
                if (history.historic.Count > 0)
                {                               
                    // Each pass adds one detail page covering 64 records, in two tables of 32. The
                    // footer of each detail page numbers it i + 2 out of nb_extra_pages + 1, so
                    // the numbering continues straight on from page 1.
                    for (int i = 0; i < nb_extra_pages; i++)
                    {
                        // A detail page repeats the logo and the header block, but not the
                        // operator, worksite, remark or signature sections.
                        pdfPage page2 = pdf.addPage();	//add the next page                  
                        if (fl.Exists)
                        {                            
                            // The logo file is loaded from disk again for every page that shows
                            // it.
                            page2.addImage(System.Drawing.Image.FromFile(LogoPicture), 350, 660);
                        }
                        else
                        {
                            if (Properties.Settings.Default.language.Contains("fr"))
                                MessageBox.Show("Logo introuvable: " + LogoPicture + " n'existe pas.",
                                  "Erreur PDF", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            else if (Properties.Settings.Default.language.Contains("de"))
                                MessageBox.Show("Das Logo " + LogoPicture + " ist gefunden. Es existiert nicht.",
                                  "Fehler PDF", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            else if (Properties.Settings.Default.language.Contains("it"))
                                MessageBox.Show("Il logo " + LogoPicture + " è stato trovato. E non esiste.",
                                  "Errore PDF", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            else if (Properties.Settings.Default.language.Contains("es"))
                                MessageBox.Show("El logotipo " + LogoPicture + " se encuentra. No existe.",
                                  "Error PDF", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            else
                                MessageBox.Show("Logo not found: " + LogoPicture + " does not exist.",
                                  "Error PDF", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        //Certificate of operation header
                        if (Properties.Settings.Default.language.Contains("fr"))
                        {
                            // This header repeats page 1's text and positions in each language, so
                            // any change to the header has to be made in both places.
                            page2.addText("Certificat de fonctionnement", 80, 720, predefinedFont.csHelveticaBold, 18, new pdfColor(predefinedColor.csBlack));
                            page2.addText("Date du chantier", 80, 680, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                            page2.addText(history.historydate, 185, 680, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                            page2.addText("Date du certificat", 80, 660, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                            page2.addText(DateTime.Today.Date.ToShortDateString(), 185, 660, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                        }
                        else if (Properties.Settings.Default.language.Contains("de"))
                        {
                            page2.addText("Betriebszertifikat", 80, 720, predefinedFont.csHelveticaBold, 18, new pdfColor(predefinedColor.csBlack));
                            page2.addText("Datum der Baustelle", 80, 680, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                            page2.addText(history.historydate, 185, 680, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                            page2.addText("Datum der Zertifikat", 80, 660, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                            page2.addText(DateTime.Today.Date.ToShortDateString(), 185, 660, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                        }
                        else if (Properties.Settings.Default.language.Contains("it"))
                        {
                            page2.addText("Certificato di funzionamento", 80, 720, predefinedFont.csHelveticaBold, 18, new pdfColor(predefinedColor.csBlack));
                            page2.addText("Data di cantiere", 80, 680, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                            page2.addText(history.historydate, 185, 680, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                            page2.addText("Data di certificato", 80, 660, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                            page2.addText(DateTime.Today.Date.ToShortDateString(), 185, 660, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                        }
                        else if (Properties.Settings.Default.language.Contains("es"))
                        {
                            page2.addText("Certificado de Operación", 80, 720, predefinedFont.csHelveticaBold, 18, new pdfColor(predefinedColor.csBlack));
                            page2.addText("Fecha de sito de trabajo", 80, 680, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                            page2.addText(history.historydate, 185, 680, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                            page2.addText("Fecha de Certificado", 80, 660, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                            page2.addText(DateTime.Today.Date.ToShortDateString(), 185, 660, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                        }
                        else
                        {
                            page2.addText("Certificate of operation", 80, 720, predefinedFont.csHelveticaBold, 18, new pdfColor(predefinedColor.csBlack));
                            page2.addText("Date of worksite", 80, 680, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                            page2.addText(history.historydate, 185, 680, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                            page2.addText("Date of certificate", 80, 660, predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack));
                            page2.addText(DateTime.Today.Date.ToShortDateString(), 185, 660, predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack));
                        }
                       
                        //Detail table of cycles
                        if (Properties.Settings.Default.language.Contains("fr"))
                            page2.addText("Détail des sertissages: ", 80, 600, predefinedFont.csHelveticaBold, 14, new pdfColor(predefinedColor.csBlack));
                        else if (Properties.Settings.Default.language.Contains("de"))
                            page2.addText("Einzelheiten der Crimp: ", 80, 600, predefinedFont.csHelveticaBold, 14, new pdfColor(predefinedColor.csBlack));
                        else if (Properties.Settings.Default.language.Contains("it"))
                            page2.addText("Dettagli di Crimpare: ", 80, 600, predefinedFont.csHelveticaBold, 14, new pdfColor(predefinedColor.csBlack));
                        else if (Properties.Settings.Default.language.Contains("es"))
                            page2.addText("Los detalles de Crimpado: ", 80, 600, predefinedFont.csHelveticaBold, 14, new pdfColor(predefinedColor.csBlack));
                        else
                            page2.addText("Detail of crimps:", 80, 600, predefinedFont.csHelveticaBold, 14, new pdfColor(predefinedColor.csBlack));

                        // The left table at x 80 takes records i × 64 to i × 64 + 31, and the
                        // right table at x 350 takes the next 32. With 70 records, page 2 shows
                        // records 0–31 and 32–63. Page 3 shows only records 64–69 on the left,
                        // because 1 × 64 + 32 = 96 is not below 70.
                        page2.addTable(CreateTableDetailCycles(history, (i * 64)), 80, 580);
                        // The right table is added only when its first index is within the list,
                        // so no detail page shows a table with headers but no rows. The left table
                        // needs no such test, because for every i below nb_extra_pages, i × 64 is
                        // below Count.
                        if (i*64+32 < history.historic.Count) page2.addTable(CreateTableDetailCycles(history, (i * 64) + 32), 350, 580);

                        //Page Number
                        page2.addText("Page " + (i + 2).ToString() + "/" + (nb_extra_pages + 1).ToString(), 550, 20, predefinedFont.csHelveticaBold, 8, new pdfColor(predefinedColor.csBlack));
                    }
                }
                                
                // This is the only step that writes anything. The path comes straight from the
                // dialog, and everything above only builds the in-memory document.
                pdf.createPDF(savefiledialog.FileName); //Create the PDF          
            }
        }

        //create the table about the crimping tool used
        public static pdfTable CreateTableTool(HistoryRecordClass history)
        {
            // The four tool fields are taken from history itself. The method returns a table with
            // no position, and the caller places it with addTable.
            string name = history.toolName;
            string SerialNumber = history.toolID;
            string version = history.toolVersion;
            // The "{0:0}" format prints nb_tool with no decimal places and no thousands
            // separators, so 1234567 prints as "1234567". A fractional value would be rounded to a
            // whole number.
            string nbcycles = String.Format("{0:0}", history.nb_tool);

            pdfTable table = new pdfTable(); //create the table
            table.borderSize = 1; //setup the table border size
            table.borderColor = new pdfColor(predefinedColor.csGray); //setup the table border color

            // Only the first header cell has a title. The second column's header is empty, so the
            // header row works as a caption over both columns. The column widths of 150 and 100
            // make the table 250 units wide.
            if (Properties.Settings.Default.language.Contains("fr"))
                table.tableHeader.addColumn(new pdfTableColumn("Identification de l'outil", predefinedAlignment.csLeft, 150)); //setup the first column header
            else if (Properties.Settings.Default.language.Contains("de"))
                table.tableHeader.addColumn(new pdfTableColumn("Identifizierung des Werkzeugs", predefinedAlignment.csLeft, 150)); //setup the first column header
            else if (Properties.Settings.Default.language.Contains("it"))
                table.tableHeader.addColumn(new pdfTableColumn("Identificazione di strumeto", predefinedAlignment.csLeft, 150)); //setup the first column header
            else if (Properties.Settings.Default.language.Contains("es"))
                table.tableHeader.addColumn(new pdfTableColumn("Identificación de la herramienta", predefinedAlignment.csLeft, 150)); //setup the first column header
            else table.tableHeader.addColumn(new pdfTableColumn("Tool identification", predefinedAlignment.csLeft, 150)); //setup the first column header

            table.tableHeader.addColumn(new pdfTableColumn("", predefinedAlignment.csLeft, 100)); //setup the second column header
            
            pdfTableRow row;
            
            // Each row has a translated label in row[0] and the matching history value in row[1].
            // Rows appear in the order they are added: name, serial number, version, then cycle
            // count.
            row = table.createRow();
            
            if (Properties.Settings.Default.language.Contains("fr"))
                row[0].columnValue = "Nom de l'outil";
            else if (Properties.Settings.Default.language.Contains("de"))
                row[0].columnValue = "Werkzeugname";
            else if (Properties.Settings.Default.language.Contains("it"))
                row[0].columnValue = "Nome di Strumento";
            else if (Properties.Settings.Default.language.Contains("es"))
                row[0].columnValue = "Nombre de la Herramienta";
            else 
                row[0].columnValue = "Tool name";
            row[1].columnValue = name;
            table.addRow(row); //add a row


            row = table.createRow();
            // The serial-number label follows the same language order. Its value is
            // history.toolID, shown as stored.
            if (Properties.Settings.Default.language.Contains("fr"))
                row[0].columnValue = "Numéro de série";
            else if (Properties.Settings.Default.language.Contains("de"))
                row[0].columnValue = "Seriennumer";
            else if (Properties.Settings.Default.language.Contains("it"))
                row[0].columnValue = "Numero di serie";
            else if (Properties.Settings.Default.language.Contains("es"))
                row[0].columnValue = "Numero de serie";
            else 
                row[0].columnValue = "Serial Number";

            row[1].columnValue = SerialNumber;
            table.addRow(row); //add a row

            row = table.createRow();
            if (Properties.Settings.Default.language.Contains("fr"))
                row[0].columnValue = "Version";
            else if (Properties.Settings.Default.language.Contains("de"))
                row[0].columnValue = "Version";
            else if (Properties.Settings.Default.language.Contains("it"))
                row[0].columnValue = "Versione";
            else if (Properties.Settings.Default.language.Contains("es"))
                row[0].columnValue = "Versión";
            else
                row[0].columnValue = "Version";

            row[1].columnValue = version;
            table.addRow(row); //add a row

            row = table.createRow();
            // The cycle count shown here is the tool's own counter, nb_tool, not the number of
            // records for this worksite. The worksite count is in the other summary table.
            if (Properties.Settings.Default.language.Contains("fr"))
                row[0].columnValue = "Nombre total de cycles";
            else if (Properties.Settings.Default.language.Contains("de"))
                row[0].columnValue = "Anzahl der Zyklen";
            else if (Properties.Settings.Default.language.Contains("it"))
                row[0].columnValue = "Numero totale di cicli";
            else if (Properties.Settings.Default.language.Contains("es"))
                row[0].columnValue = "Número total de ciclos";
            else
                row[0].columnValue = "Total number of cycles";

            row[1].columnValue = nbcycles;
            table.addRow(row); //add a row

            // The header uses bold 10-point text on light gray, and body rows use plain 10-point
            // text on white. Cell padding is 5 here, compared with 4 in the two other tables.
            table.tableHeaderStyle = new pdfTableRowStyle(predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack), new pdfColor(predefinedColor.csLightGray));
            table.rowStyle = new pdfTableRowStyle(predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack), new pdfColor(predefinedColor.csWhite));
            table.cellpadding = 5;

            return table;
        }

        //create the table with the total history
        public static pdfTable CreateTableHistoryCycles(HistoryRecordClass history)
        {
            // The three rows show nb_records, nb_conform and nb_notconform as stored in history.
            // They are not recomputed from historic, while the detail pages and the page count are
            // based on historic.Count.
            pdfTable table = new pdfTable(); //create the table
            table.borderSize = 1; //setup the table border size
            table.borderColor = new pdfColor(predefinedColor.csGray); //setup the table border color

            if (Properties.Settings.Default.language.Contains("fr"))
                table.tableHeader.addColumn(new pdfTableColumn("Enregistrements de l'outil", predefinedAlignment.csLeft, 150)); //setup the first column header
            else if (Properties.Settings.Default.language.Contains("de"))
                table.tableHeader.addColumn(new pdfTableColumn("Aufzeichnungen des Werkzeugs", predefinedAlignment.csLeft, 150)); //setup the first column header
            else if (Properties.Settings.Default.language.Contains("it"))
                table.tableHeader.addColumn(new pdfTableColumn("Memorie di uno strumento", predefinedAlignment.csLeft, 150)); //setup the first column header
            else if (Properties.Settings.Default.language.Contains("es"))
                table.tableHeader.addColumn(new pdfTableColumn("Actas de la herramienta", predefinedAlignment.csLeft, 150)); //setup the first column header
            else
                table.tableHeader.addColumn(new pdfTableColumn("Tool records", predefinedAlignment.csLeft, 150)); //setup the first column header
            
            // The layout matches CreateTableTool: a titled first column of 150, and a second
            // column of 100 with an empty header.
            table.tableHeader.addColumn(new pdfTableColumn("", predefinedAlignment.csLeft, 100)); //setup the second column header

            pdfTableRow row;
            
            row = table.createRow();
            if (Properties.Settings.Default.language.Contains("fr"))
                row[0].columnValue = "Total Sertissages Chantier";
            else if (Properties.Settings.Default.language.Contains("de"))
                row[0].columnValue = "Baustelle Anzahl der Crimp";
            else if (Properties.Settings.Default.language.Contains("it"))
                row[0].columnValue = "Numero totale di crimpare di cantiere";
            else if (Properties.Settings.Default.language.Contains("es"))
                row[0].columnValue = "Número total de crimpado de sito";
            else 
                row[0].columnValue = "Total Work Site Crimps";
            
            // The worksite total goes first, followed by the conform and non-conform counts in
            // that order.
            row[1].columnValue = history.nb_records.ToString();
            table.addRow(row); //add a row


            row = table.createRow();
            if (Properties.Settings.Default.language.Contains("fr"))
                row[0].columnValue = "Sertissages Conformes";
            else if (Properties.Settings.Default.language.Contains("de"))
                row[0].columnValue = "Crimp Konform";
            else if (Properties.Settings.Default.language.Contains("it"))
                row[0].columnValue = "Crimpare Conforme";
            else if (Properties.Settings.Default.language.Contains("es"))
                row[0].columnValue = "Crimpado Cumple";
            else
                row[0].columnValue = "Conform Crimps";
            
            row[1].columnValue = history.nb_conform.ToString();
            table.addRow(row); //add a row


            row = table.createRow();
            if (Properties.Settings.Default.language.Contains("fr"))
                row[0].columnValue = "Sertissages Non Conformes";
            else if (Properties.Settings.Default.language.Contains("de"))
                row[0].columnValue = "Crimp Nicht Konform";
            else if (Properties.Settings.Default.language.Contains("it"))
                row[0].columnValue = "Crimp Non Conforme";
            else if (Properties.Settings.Default.language.Contains("es"))
                row[0].columnValue = "Crimpdao Non Cumple ";
            else
                row[0].columnValue = "Not Conform Crimps";
            
            row[1].columnValue = history.nb_notconform.ToString();
            table.addRow(row); //add a row

            table.tableHeaderStyle = new pdfTableRowStyle(predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack), new pdfColor(predefinedColor.csLightGray));
            table.rowStyle = new pdfTableRowStyle(predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack), new pdfColor(predefinedColor.csWhite));
            // Padding 4 makes this table slightly more compact than the tool table, which uses 5,
            // with the same fonts and colors.
            table.cellpadding = 4;

            return table;
        }

        //create the table with the detail of the cycles
        public static pdfTable CreateTableDetailCycles(HistoryRecordClass history, int startindex)
        {
            // The method returns at most 32 rows, for indices from startindex up to startindex +
            // 31 that exist in historic. A startindex at or past Count yields a table with only
            // its header row.
            pdfTable table = new pdfTable(); //create the table
            table.borderSize = 1; //setup the table border size
            table.borderColor = new pdfColor(predefinedColor.csGray); //setup the table border color

            // Both columns are 80 wide, so each table is 160 wide. Two tables fit side by side at
            // x 80 and x 350 on a detail page.
            if (Properties.Settings.Default.language.Contains("fr"))
                table.tableHeader.addColumn(new pdfTableColumn("Numero", predefinedAlignment.csLeft, 80)); //setup the first column header
            else if (Properties.Settings.Default.language.Contains("de"))
                table.tableHeader.addColumn(new pdfTableColumn("Nummer", predefinedAlignment.csLeft, 80)); //setup the first column header
            else if (Properties.Settings.Default.language.Contains("it"))
                table.tableHeader.addColumn(new pdfTableColumn("Numero", predefinedAlignment.csLeft, 80)); //setup the first column header
            else if (Properties.Settings.Default.language.Contains("es"))
                table.tableHeader.addColumn(new pdfTableColumn("Numéro", predefinedAlignment.csLeft, 80)); //setup the first column header
            else
                table.tableHeader.addColumn(new pdfTableColumn("Number", predefinedAlignment.csLeft, 80)); //setup the first column header

            if (Properties.Settings.Default.language.Contains("fr"))
                table.tableHeader.addColumn(new pdfTableColumn("Conformité", predefinedAlignment.csLeft, 80)); //setup the second column header
            else if (Properties.Settings.Default.language.Contains("de"))
                table.tableHeader.addColumn(new pdfTableColumn("Compliance", predefinedAlignment.csLeft, 80)); //setup the second column header
            else if (Properties.Settings.Default.language.Contains("it"))
                table.tableHeader.addColumn(new pdfTableColumn("Compliance", predefinedAlignment.csLeft, 80)); //setup the second column header
            else if (Properties.Settings.Default.language.Contains("es"))
                table.tableHeader.addColumn(new pdfTableColumn("Cumplimiento", predefinedAlignment.csLeft, 80)); //setup the second column header
            else
                table.tableHeader.addColumn(new pdfTableColumn("Conformity", predefinedAlignment.csLeft, 80)); //setup the second column header

            pdfTableRow row;
            //add detail of cycles
            for (int i = startindex; i < startindex + 32; i++)
            {
                // Every index in the 32-slot window is checked against Count, so the last block of
                // a short list simply stops early instead of reading past the end.
                if (i < history.historic.Count)
                {
                    // The collection's indexer casts, so an element of historic that is not a
                    // HistoryClass throws here.
                    HistoryClass currenthistory = history.historic[i];
                    row = table.createRow();
                    // The number shown is the record's own nb_worksite value, not its position in
                    // historic. Any gaps or repeats in that field appear as they are.
                    row[0].columnValue = currenthistory.nb_worksite.ToString();
                    // A cycle_conformity of 0 maps to the "yes" word of each language. Any other
                    // value, negative ones included, maps to "no".
                    if (Properties.Settings.Default.language.Contains("fr"))
                        row[1].columnValue = ((currenthistory.cycle_conformity == 0) ? "OUI" : "NON");
                    else if (Properties.Settings.Default.language.Contains("de"))
                        row[1].columnValue = ((currenthistory.cycle_conformity == 0) ? "JA" : "NEIN");
                    else if (Properties.Settings.Default.language.Contains("it"))
                        row[1].columnValue = ((currenthistory.cycle_conformity == 0) ? "SI" : "NO");
                    else if (Properties.Settings.Default.language.Contains("es"))
                        row[1].columnValue = ((currenthistory.cycle_conformity == 0) ? "SI" : "NO");
                    else
                        row[1].columnValue = ((currenthistory.cycle_conformity == 0) ? "YES" : "NO");

                    table.addRow(row); //add a row
                }
            }
            // Detail rows use 8-point text, smaller than the 10-point summary tables, with the
            // same padding of 4 as the counts table.
            table.tableHeaderStyle = new pdfTableRowStyle(predefinedFont.csHelveticaBold, 8, new pdfColor(predefinedColor.csBlack), new pdfColor(predefinedColor.csLightGray));
            table.rowStyle = new pdfTableRowStyle(predefinedFont.csHelvetica, 8, new pdfColor(predefinedColor.csBlack), new pdfColor(predefinedColor.csWhite));
            table.cellpadding = 4;

            return table;
        }

        //function to resize and convert the image to be fit in pdf object
        //OriginalFile = the orignal file to be changed
        //NewWidth = new width of the image
        //MaxHeight = maximum height of the image
        //OnlyResizeIfWider= if the image is smaller than new_width, it does'nt enlarge it
        public static System.Drawing.Image ResizeImage(String OriginalFile, int NewWidth, int MaxHeight, bool OnlyResizeIfWider)
        {
            // The method loads OriginalFile, scales it to NewWidth while keeping its aspect ratio,
            // and then caps the height at MaxHeight by recomputing the width.
            System.Drawing.Image FullsizeImage = System.Drawing.Image.FromFile(OriginalFile);

            FullsizeImage.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
            FullsizeImage.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);

            // When OnlyResizeIfWider is set, an image no wider than NewWidth keeps its own width
            // and is never enlarged, though it can still shrink if its height exceeds MaxHeight.
            // Without the flag, a 200-wide image requested at 400 is doubled.
            if (OnlyResizeIfWider)
            {
                if (FullsizeImage.Width <= NewWidth)
                {
                    NewWidth = FullsizeImage.Width;
                }
            }

            // Integer arithmetic is used, with the multiplication done before the division, so
            // truncation happens only at the end. For example, an 800 × 600 image with NewWidth
            // 400 gives 600 × 400 / 800 = 300.
            int NewHeight = FullsizeImage.Height * NewWidth / FullsizeImage.Width;
            // Continuing the example with MaxHeight 250: since 300 > 250, NewWidth becomes 800 ×
            // 250 / 600 = 333 (truncated from 333.3) and NewHeight becomes 250.
            if (NewHeight > MaxHeight)
            {
                // Resize with height instead
                NewWidth = FullsizeImage.Width * MaxHeight / FullsizeImage.Height;
                NewHeight = MaxHeight;
            }

            // This Bitmap constructor draws the source image scaled to the given width and height.
            System.Drawing.Bitmap NewImage = new System.Drawing.Bitmap(FullsizeImage, NewWidth, NewHeight);
            // new Bitmap(Image) creates a separate bitmap, so NewImage can be disposed without
            // affecting the image that is returned.
            System.Drawing.Image Quality = new System.Drawing.Bitmap(NewImage);           
            
            // The full-size and intermediate images are released here; the caller owns the
            // returned image.
            NewImage.Dispose();
            // Disposing the full-size image also releases the lock that Image.FromFile keeps on
            // OriginalFile, so the file can be changed or deleted after this method returns.
            FullsizeImage.Dispose();
            return Quality;
        }

        //backup history in CSV format
        public static void ExportHistoryToCSV(HistoryRecordClass history)
        {           
            // The output is a readable header of labels followed by a semicolon-separated table of
            // records. Only the part from the "Cycle Number;Conformity" line onward is tabular.
            SaveFileDialog savefiledialog = new SaveFileDialog();
            savefiledialog.Filter = "History data|*.csv";

            if (savefiledialog.ShowDialog() == DialogResult.OK)
            {
                // The log entry is written before the file is opened, so it appears even if
                // opening or writing fails.
                Logger.log("CertificateGeneraor: saving to file " + savefiledialog.FileName + " in ExportHistory");
                try
                {
                    // false makes the writer replace any existing file instead of appending to it.
                    // Encoding.Unicode writes UTF-16 little-endian with a byte order mark, which
                    // keeps accented labels such as "Numéro" intact.
                    StreamWriter hist_file = new StreamWriter(savefiledialog.FileName, false, Encoding.Unicode);
                    if (Properties.Settings.Default.language.Contains("fr"))
                        hist_file.WriteLine("Date: " + history.historydate);
                    else if (Properties.Settings.Default.language.Contains("de"))
                        hist_file.WriteLine("Datum: " + history.historydate);
                    else if (Properties.Settings.Default.language.Contains("it"))
                        hist_file.WriteLine("Data: " + history.historydate);
                    else if (Properties.Settings.Default.language.Contains("es"))
                        hist_file.WriteLine("Fecha: " + history.historydate);
                    else
                        hist_file.WriteLine("Date: " + history.historydate);
                    // Blank lines separate the date, tool, worksite, count and result sections.
                    hist_file.WriteLine("");

                    // The tool section starts with a heading line, followed by one "label: value"
                    // line each for name, serial number, version and tool cycles.
                    if (Properties.Settings.Default.language.Contains("fr"))
                        hist_file.WriteLine("Outil: ");
                    else if (Properties.Settings.Default.language.Contains("de"))
                        hist_file.WriteLine("Werkzeug: ");
                    else if (Properties.Settings.Default.language.Contains("it"))
                        hist_file.WriteLine("Strumento: ");
                    else if (Properties.Settings.Default.language.Contains("es"))
                        hist_file.WriteLine("Herramienta: ");
                    else
                        hist_file.WriteLine("Tool: ");
                    if (Properties.Settings.Default.language.Contains("fr"))
                        hist_file.WriteLine("Nom de l'outil: " + history.toolName);
                    else if (Properties.Settings.Default.language.Contains("de"))
                        hist_file.WriteLine("Werkzeugname: " + history.toolName);
                    else if (Properties.Settings.Default.language.Contains("it"))
                        hist_file.WriteLine("Nome di Strumento: " + history.toolName);
                    else if (Properties.Settings.Default.language.Contains("es"))
                        hist_file.WriteLine("Nombre de la Herramienta: " + history.toolName);
                    else
                        hist_file.WriteLine("Name of the tool: " + history.toolName);
                    if (Properties.Settings.Default.language.Contains("fr"))
                        hist_file.WriteLine("Numéro de série: " + history.toolID);
                    else if (Properties.Settings.Default.language.Contains("de"))
                        hist_file.WriteLine("Seriennummer: " + history.toolID);
                    else if (Properties.Settings.Default.language.Contains("it"))
                        hist_file.WriteLine("Numero di serie: " + history.toolID);
                    else if (Properties.Settings.Default.language.Contains("es"))
                        hist_file.WriteLine("Número de serie: " + history.toolID);
                    else
                        hist_file.WriteLine("Serial number: " + history.toolID);
                    if (Properties.Settings.Default.language.Contains("fr"))
                        hist_file.WriteLine("Version: " + history.toolVersion);
                    else if (Properties.Settings.Default.language.Contains("de"))
                        hist_file.WriteLine("Version: " + history.toolVersion);
                    else if (Properties.Settings.Default.language.Contains("it"))
                        hist_file.WriteLine("Versione: " + history.toolVersion);
                    else if (Properties.Settings.Default.language.Contains("es"))
                        hist_file.WriteLine("Versión: " + history.toolVersion);
                    else
                        hist_file.WriteLine("Version: " + history.toolVersion);
                    // history.nb_tool is joined to the label by string concatenation, so it is
                    // written with its default string form, not the "{0:0}" format used in the
                    // PDF.
                    if (Properties.Settings.Default.language.Contains("fr"))
                        hist_file.WriteLine("Cycles de l'outil: " + history.nb_tool);
                    else if (Properties.Settings.Default.language.Contains("de"))
                        hist_file.WriteLine("Werkzeugzyklen: " + history.nb_tool);
                    else if (Properties.Settings.Default.language.Contains("it"))
                        hist_file.WriteLine("Cicli di strumento: " + history.nb_tool);
                    else if (Properties.Settings.Default.language.Contains("es"))
                        hist_file.WriteLine("Ciclos de la herramienta: " + history.nb_tool);
                    else
                        hist_file.WriteLine("Cycles of the tool: " + history.nb_tool);
                    hist_file.WriteLine("");

                    if (Properties.Settings.Default.language.Contains("fr"))
                        hist_file.WriteLine("Chantier: ");
                    else if (Properties.Settings.Default.language.Contains("de"))
                        hist_file.WriteLine("Baustelle: ");
                    else if (Properties.Settings.Default.language.Contains("it"))
                        hist_file.WriteLine("Cantiere: ");
                    else if (Properties.Settings.Default.language.Contains("es"))
                        hist_file.WriteLine("Sito de Trabajo: ");
                    else
                        hist_file.WriteLine("Work Site: ");
                    // Every worksite field is written on its own line. Empty address lines still
                    // produce a blank line, unlike the PDF, which closes them up. Zip, city and
                    // country are joined by plain spaces here, without the " - " used on the
                    // certificate.
                    hist_file.WriteLine(history.worksite.firstname + " " + history.worksite.lastname);
                    hist_file.WriteLine(history.worksite.company_name);
                    hist_file.WriteLine(history.worksite.company_address1);
                    hist_file.WriteLine(history.worksite.company_address2);
                    hist_file.WriteLine(history.worksite.company_address3);
                    hist_file.WriteLine(history.worksite.company_zip + " " + history.worksite.company_city + " " + history.worksite.company_country);
                    // The "email: " prefix is the same in every language, while the phone prefix
                    // on the next line is translated.
                    hist_file.WriteLine("email: " + history.worksite.mail);
                    if (Properties.Settings.Default.language.Contains("fr"))
                        hist_file.WriteLine("téléphone: " + history.worksite.phone);
                    else if (Properties.Settings.Default.language.Contains("de"))
                        hist_file.WriteLine("telefone: " + history.worksite.phone);
                    else if (Properties.Settings.Default.language.Contains("it"))
                        hist_file.WriteLine("telefono: " + history.worksite.phone);
                    else if (Properties.Settings.Default.language.Contains("es"))
                        hist_file.WriteLine("teléfono: " + history.worksite.phone);
                    else
                        hist_file.WriteLine("phone: " + history.worksite.phone);
                    hist_file.WriteLine("");

                    // As in the PDF summary table, these three counts are the stored fields of
                    // history and are not recounted from historic.
                    if (Properties.Settings.Default.language.Contains("fr"))
                        hist_file.WriteLine("Nombre de cycles total: " + history.nb_records);
                    else if (Properties.Settings.Default.language.Contains("de"))
                        hist_file.WriteLine("Anzahl der Zyklen: " + history.nb_records);
                    else if (Properties.Settings.Default.language.Contains("it"))
                        hist_file.WriteLine("Numero totale di cicli: " + history.nb_records);
                    else if (Properties.Settings.Default.language.Contains("es"))
                        hist_file.WriteLine("Número total de ciclos: " + history.nb_records);
                    else
                        hist_file.WriteLine("Total number of cycles: " + history.nb_records);

                    if (Properties.Settings.Default.language.Contains("fr"))
                        hist_file.WriteLine("Nombre de cycles conformes : " + history.nb_conform);
                    else if (Properties.Settings.Default.language.Contains("de"))
                        hist_file.WriteLine("Anzahl der Zyklen konform : " + history.nb_conform);
                    else if (Properties.Settings.Default.language.Contains("it"))
                        hist_file.WriteLine("Numero totale di cicli conforme : " + history.nb_conform);
                    else if (Properties.Settings.Default.language.Contains("es"))
                        hist_file.WriteLine("Número total de ciclos cumple : " + history.nb_conform);
                    else 
                       hist_file.WriteLine("Total of conform cycles: " + history.nb_conform);

                    if (Properties.Settings.Default.language.Contains("fr"))
                        hist_file.WriteLine("Nombre de cycles non conformes: " + history.nb_notconform);
                    else if (Properties.Settings.Default.language.Contains("de"))
                        hist_file.WriteLine("Anzahl der Zyklen nicht konform : " + history.nb_notconform);
                    else if (Properties.Settings.Default.language.Contains("it"))
                        hist_file.WriteLine("Numero totale di cicli non conforme : " + history.nb_notconform);
                    else if (Properties.Settings.Default.language.Contains("es"))
                        hist_file.WriteLine("Número total de ciclos no cumple : " + history.nb_notconform);
                    else 
                       hist_file.WriteLine("Total of not conform cycles: " + history.nb_notconform);
                    hist_file.WriteLine("");

                    if (Properties.Settings.Default.language.Contains("fr"))
                        hist_file.WriteLine("Résultats:");
                    else if (Properties.Settings.Default.language.Contains("de"))
                        hist_file.WriteLine("Ergebnisse:");
                    else if (Properties.Settings.Default.language.Contains("it"))
                        hist_file.WriteLine("Risultati:");
                    else if (Properties.Settings.Default.language.Contains("es"))
                        hist_file.WriteLine("Resultados:");
                    else
                        hist_file.WriteLine("Results:");

                    hist_file.WriteLine("");

                    // The semicolon separates the two columns, both in this heading and in every
                    // record line below.
                    if (Properties.Settings.Default.language.Contains("fr"))
                        hist_file.WriteLine("Numéro Cycle;Conformité");
                    else if (Properties.Settings.Default.language.Contains("de"))
                        hist_file.WriteLine("Zyklusnummer;Compliance");
                    else if (Properties.Settings.Default.language.Contains("it"))
                        hist_file.WriteLine("Numero di cicli;Compliance:");
                    else if (Properties.Settings.Default.language.Contains("es"))
                        hist_file.WriteLine("Número de ciclos;Cumplimiento");
                    else
                        hist_file.WriteLine("Cycle Number;Conformity");
                    // One line is written per record, in collection order. For example, a record
                    // with nb_worksite 12 and cycle_conformity 0 becomes "12;YES" in English or
                    // "12;OUI" in French.
                    foreach (HistoryClass h in history.historic)
                    {
                        string cycle_conformity = "";
                        // As in the PDF detail table, 0 means the crimp is conform, and every
                        // other value is written as the language's "no" word.
                        if (h.cycle_conformity == 0)
                        {
                            if (Properties.Settings.Default.language.Contains("fr"))
                                cycle_conformity = "OUI";
                            else if (Properties.Settings.Default.language.Contains("de"))
                                cycle_conformity = "JA";
                            else if (Properties.Settings.Default.language.Contains("it"))
                                cycle_conformity = "SI";
                            else if (Properties.Settings.Default.language.Contains("es"))
                                cycle_conformity = "SI";
                            else
                                cycle_conformity = "YES";
                        }
                        else
                        {
                            if (Properties.Settings.Default.language.Contains("fr"))
                                cycle_conformity = "NON";
                            else if (Properties.Settings.Default.language.Contains("de"))
                                cycle_conformity = "NEIN";
                            else if (Properties.Settings.Default.language.Contains("it"))
                                cycle_conformity = "NO";
                            else if (Properties.Settings.Default.language.Contains("es"))
                                cycle_conformity = "NO";
                            else
                                cycle_conformity = "NO";
                        }
                        // String.Format("{0}", ...) writes the same text as calling ToString on
                        // nb_worksite.
                        hist_file.WriteLine(String.Format("{0}", h.nb_worksite) + ";" + cycle_conformity);
                    }
                    // Close writes any buffered text to the file and releases it.
                    hist_file.Close();
                }
                catch (IOException Ex)
                {
                    // Only an IOException is caught and shown in a message box. Any other
                    // exception type leaves the method and reaches the caller.
                    MessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }                            
            }
        }

        //save the history on excel file
        public static void ExportHistoryToExcel(HistoryRecordClass history)
        {
            // The workbook uses the same order as the CSV export: date in row 0, tool in rows 2–6,
            // worksite in rows 8–17, counts in rows 19–21, and records from row 26.
            SaveFileDialog savefiledialog = new SaveFileDialog();
            savefiledialog.Filter = "History data|*.xls";

            if (savefiledialog.ShowDialog() == DialogResult.OK)
            {

                Logger.log("CertificateGeneraor: saving to file " + savefiledialog.FileName + " in ExportHistory");
                try
                {
                    // The workbook is built entirely in memory and reaches disk only through
                    // WriteXLS at the end of the try block.
                    Docs.Excel.ExcelWorkbook book = new Docs.Excel.ExcelWorkbook();
                    if (Properties.Settings.Default.language.Contains("fr"))
                        book.Worksheets.Add("Page 1");
                    else if (Properties.Settings.Default.language.Contains("de"))
                        book.Worksheets.Add("Seite 1");
                    else if (Properties.Settings.Default.language.Contains("it"))
                        book.Worksheets.Add("Pagina 1");
                    else if (Properties.Settings.Default.language.Contains("es"))
                        book.Worksheets.Add("Página 1");
                    else
                        book.Worksheets.Add("Page 1");                                                
                    // All cells below are written to the sheet at index 0. Its tab name is the
                    // translated "Page 1" label.
                    Docs.Excel.ExcelWorksheet sheet0 = book.Worksheets[0];

                    // Cell indices are zero-based and given as row, then column. Labels go in
                    // column 0, and the matching values go in column 1 of the same row.
                    if (Properties.Settings.Default.language.Contains("fr"))
                        sheet0.Cells[0, 0].Value = "Date: ";
                    else if (Properties.Settings.Default.language.Contains("de"))
                        sheet0.Cells[0, 0].Value = "Datum: ";
                    else if (Properties.Settings.Default.language.Contains("it"))
                        sheet0.Cells[0, 0].Value = "Data: ";
                    else if (Properties.Settings.Default.language.Contains("es"))
                        sheet0.Cells[0, 0].Value = "Fecha: ";
                    else
                        sheet0.Cells[0, 0].Value = "Date: ";
                    // history.historydate is stored as given, next to its label in row 0.
                    sheet0.Cells[0, 1].Value = history.historydate;


                    if (Properties.Settings.Default.language.Contains("fr"))
                        sheet0.Cells[2, 0].Value = "Outil: ";
                    else if (Properties.Settings.Default.language.Contains("de"))
                        sheet0.Cells[2, 0].Value = "Werkzeug: ";
                    else if (Properties.Settings.Default.language.Contains("it"))
                        sheet0.Cells[2, 0].Value = "Strumento: ";
                    else if (Properties.Settings.Default.language.Contains("es"))
                        sheet0.Cells[2, 0].Value = "Herramienta: ";
                    else
                        sheet0.Cells[2, 0].Value = "Tool: ";


                    if (Properties.Settings.Default.language.Contains("fr"))
                        sheet0.Cells[3, 0].Value = "Nom de l'outil: ";
                    else if (Properties.Settings.Default.language.Contains("de"))
                        sheet0.Cells[3, 0].Value = "Werkzeugname: ";
                    else if (Properties.Settings.Default.language.Contains("it"))
                        sheet0.Cells[3, 0].Value = "Nome di Strumento: ";
                    else if (Properties.Settings.Default.language.Contains("es"))
                        sheet0.Cells[3, 0].Value = "Nombre de la Herramienta: ";
                    else
                        sheet0.Cells[3, 0].Value = "Name of the tool: ";
                    sheet0.Cells[3, 1].Value = history.toolName;
                    if (Properties.Settings.Default.language.Contains("fr"))
                        sheet0.Cells[4, 0].Value = "Numéro de série: ";
                    else if (Properties.Settings.Default.language.Contains("de"))
                        sheet0.Cells[4, 0].Value = "Seriennummer: ";
                    else if (Properties.Settings.Default.language.Contains("it"))
                        sheet0.Cells[4, 0].Value = "Numero di serie: ";
                    else if (Properties.Settings.Default.language.Contains("es"))
                        sheet0.Cells[4, 0].Value = "Número de serie: ";
                    else
                        sheet0.Cells[4, 0].Value = "Serial number: ";
                    sheet0.Cells[4, 1].Value = history.toolID;
                    if (Properties.Settings.Default.language.Contains("fr"))
                        sheet0.Cells[5, 0].Value = "Version: ";
                    else if (Properties.Settings.Default.language.Contains("de"))
                        sheet0.Cells[5, 0].Value = "Version: ";
                    else if (Properties.Settings.Default.language.Contains("it"))
                        sheet0.Cells[5, 0].Value = "Versione: ";
                    else if (Properties.Settings.Default.language.Contains("es"))
                        sheet0.Cells[5, 0].Value = "Version: ";
                    else
                        sheet0.Cells[5, 0].Value = "Version: ";
                    sheet0.Cells[5, 1].Value = history.toolVersion;
                    if (Properties.Settings.Default.language.Contains("fr"))
                        sheet0.Cells[6, 0].Value = "Cycles de l'outil: ";
                    else if (Properties.Settings.Default.language.Contains("de"))
                        sheet0.Cells[6, 0].Value = "Werkzeugzyklen: ";
                    else if (Properties.Settings.Default.language.Contains("it"))
                        sheet0.Cells[6, 0].Value = "Cicli di strumento: ";
                    else if (Properties.Settings.Default.language.Contains("es"))
                        sheet0.Cells[6, 0].Value = "Ciclos de la herramienta: ";
                    else
                        sheet0.Cells[6, 0].Value = "Cycles of the tool: ";
                    // Counters such as nb_tool are stored as their own values rather than
                    // converted to text, unlike nb_worksite further down, which is formatted to a
                    // string first.
                    sheet0.Cells[6, 1].Value = history.nb_tool;

                    if (Properties.Settings.Default.language.Contains("fr"))
                        sheet0.Cells[8, 0].Value = "Chantier: ";
                    else if (Properties.Settings.Default.language.Contains("de"))
                        sheet0.Cells[8, 0].Value = "Beustelle: ";
                    else if (Properties.Settings.Default.language.Contains("it"))
                        sheet0.Cells[8, 0].Value = "Cantiere: ";
                    else if (Properties.Settings.Default.language.Contains("es"))
                        sheet0.Cells[8, 0].Value = "Sito de Trabajo: ";
                    else
                        sheet0.Cells[8, 0].Value = "Work Site: ";
                    // Row 9 is left empty below the "Work Site" heading. The worksite's name and
                    // address lines then fill column 0 of rows 10 to 15, one per row, with empty
                    // fields giving empty cells.
                    sheet0.Cells[10, 0].Value = history.worksite.firstname + " " + history.worksite.lastname;
                    sheet0.Cells[11, 0].Value = history.worksite.company_name;
                    sheet0.Cells[12, 0].Value = history.worksite.company_address1;
                    sheet0.Cells[13, 0].Value = history.worksite.company_address2;
                    sheet0.Cells[14, 0].Value = history.worksite.company_address3;
                    sheet0.Cells[15, 0].Value = history.worksite.company_zip + " " + history.worksite.company_city + " " + history.worksite.company_country;
                    // The "email: " label is the same in every language, and its value goes in
                    // column 1.
                    sheet0.Cells[16, 0].Value = "email: ";
                    sheet0.Cells[16, 1].Value = history.worksite.mail;
                    if (Properties.Settings.Default.language.Contains("fr"))
                        sheet0.Cells[17, 0].Value = "téléphone: ";
                    else if (Properties.Settings.Default.language.Contains("de"))
                        sheet0.Cells[17, 0].Value = "telefone: ";
                    else if (Properties.Settings.Default.language.Contains("it"))
                        sheet0.Cells[17, 0].Value = "telefono: ";
                    else if (Properties.Settings.Default.language.Contains("es"))
                        sheet0.Cells[17, 0].Value = "teléfono: ";
                    else 
                       sheet0.Cells[17, 0].Value = "phone: ";
                    sheet0.Cells[17, 1].Value = history.worksite.phone;


                    if (Properties.Settings.Default.language.Contains("fr"))
                        sheet0.Cells[19, 0].Value = "Nombre de cycles total: ";
                    else if (Properties.Settings.Default.language.Contains("de"))
                        sheet0.Cells[19, 0].Value = "Anzahl der Zyklen: ";
                    else if (Properties.Settings.Default.language.Contains("it"))
                        sheet0.Cells[19, 0].Value = "Numero totale di cicli: ";
                    else if (Properties.Settings.Default.language.Contains("es"))
                        sheet0.Cells[19, 0].Value = "Número total de ciclos: ";
                    else 
                       sheet0.Cells[19, 0].Value = "Total number of cycles: ";
                    // Rows 19 to 21 hold the three stored counts, written as values, not
                    // recomputed from historic.
                    sheet0.Cells[19, 1].Value = history.nb_records;

                    if (Properties.Settings.Default.language.Contains("fr"))
                        sheet0.Cells[20, 0].Value = "Nombre de cycles conformes: ";
                    else if (Properties.Settings.Default.language.Contains("de"))
                        sheet0.Cells[20, 0].Value = "Anzahl der Zyklen konform : ";
                    else if (Properties.Settings.Default.language.Contains("it"))
                        sheet0.Cells[20, 0].Value = "Numero totale di cicli conforme: ";
                    else if (Properties.Settings.Default.language.Contains("es"))
                        sheet0.Cells[20, 0].Value = "Número total de ciclos cumple: ";
                    else 
                       sheet0.Cells[20, 0].Value = "Total of conform cycles: ";
                    sheet0.Cells[20, 1].Value = history.nb_conform;

                    if (Properties.Settings.Default.language.Contains("fr"))
                        sheet0.Cells[21, 0].Value = "Nombre de cycles non conformes: ";
                    else if (Properties.Settings.Default.language.Contains("de"))
                        sheet0.Cells[21, 0].Value = "Anzahl der Zyklen nicht konform : ";
                    else if (Properties.Settings.Default.language.Contains("it"))
                        sheet0.Cells[21, 0].Value = "Numero totale di cicli non conforme: ";
                    else if (Properties.Settings.Default.language.Contains("es"))
                        sheet0.Cells[21, 0].Value = "Número total de ciclos no cumple: ";
                    else 
                       sheet0.Cells[21, 0].Value = "Total of not conform cycles: ";
                    sheet0.Cells[21, 1].Value = history.nb_notconform;
                    if (Properties.Settings.Default.language.Contains("fr"))
                        sheet0.Cells[23, 0].Value = "Résultats:";
                    else if (Properties.Settings.Default.language.Contains("de"))
                        sheet0.Cells[23, 0].Value = "Ergebnisse:";
                    else if (Properties.Settings.Default.language.Contains("it"))
                        sheet0.Cells[23, 0].Value = "Risultati:";
                    else if (Properties.Settings.Default.language.Contains("es"))
                        sheet0.Cells[23, 0].Value = "Resultados:";
                    else
                        sheet0.Cells[23, 0].Value = "Results:";

                    // The column headings in row 25 sit directly above the first record row.
                    if (Properties.Settings.Default.language.Contains("fr"))
                    {
                        sheet0.Cells[25, 0].Value = "Numéro Cycle";
                        sheet0.Cells[25, 1].Value = "Conformité";
                    }
                    else if (Properties.Settings.Default.language.Contains("de"))
                    {
                        sheet0.Cells[25, 0].Value = "Zyklusnummer";
                        sheet0.Cells[25, 1].Value = "Compliance";
                    }
                    else if (Properties.Settings.Default.language.Contains("it"))
                    {
                        sheet0.Cells[25, 0].Value = "Numero di cicli";
                        sheet0.Cells[25, 1].Value = "Compliance";
                    }
                    else if (Properties.Settings.Default.language.Contains("es"))
                    {
                        sheet0.Cells[25, 0].Value = "Número de ciclos";
                        sheet0.Cells[25, 1].Value = "Cumplimiento";
                    }
                    else
                    {
                        sheet0.Cells[25, 0].Value = "Cycle Number";
                        sheet0.Cells[25, 1].Value = "Conformity";
                    }
                    // Record rows start at 26, right under the headings. The first record goes in
                    // row 26, the second in row 27, and the third in row 28.
                    int line = 26;
                    foreach (HistoryClass h in history.historic)
                    {
                        string cycle_conformity = "";
                        // The mapping matches the CSV export: 0 gives the language's "yes" word,
                        // and any other value gives "no".
                        if (h.cycle_conformity == 0)
                        {
                            if (Properties.Settings.Default.language.Contains("fr"))
                                cycle_conformity = "OUI";
                            else if (Properties.Settings.Default.language.Contains("de"))
                                cycle_conformity = "JA";
                            else if (Properties.Settings.Default.language.Contains("it"))
                                cycle_conformity = "SI";
                            else if (Properties.Settings.Default.language.Contains("es"))
                                cycle_conformity = "SI";
                             else
                                cycle_conformity = "YES";
                        }
                        else
                        {
                            if (Properties.Settings.Default.language.Contains("fr"))
                                cycle_conformity = "NON";
                            else if (Properties.Settings.Default.language.Contains("de"))
                                cycle_conformity = "NEIN";
                            else if (Properties.Settings.Default.language.Contains("it"))
                                cycle_conformity = "NO";
                            else if (Properties.Settings.Default.language.Contains("es"))
                                cycle_conformity = "NO";
                            else
                                cycle_conformity = "NO";
                        }
                        // The record number is stored as text, while the conformity word goes in
                        // column 1 of the same row.
                        sheet0.Cells[line, 0].Value = String.Format("{0}", h.nb_worksite);
                        sheet0.Cells[line, 1].Value = cycle_conformity;
                        line++;
                    }
                    // The file is created only here. Any failure earlier in the try block leaves
                    // no file at the chosen path.
                    book.WriteXLS(savefiledialog.FileName);
                }
                catch (Exception Ex)
                {
                    // Any exception is caught here and its message shown, not just IOException as
                    // in the CSV export, so no error from this method reaches the caller.
                    MessageBox.Show(Ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }    
                               
            }
        }
    }
}

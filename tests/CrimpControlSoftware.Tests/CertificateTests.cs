/*
 * Builds a history record for tool SN0042 (version 6.2, crimp count 1203) from three cycles, of
 * which the third is not conform. It then checks the certificate, CSV and Excel exports that
 * CertificateGenerator writes from that record, each saved through a dialog answered with a path
 * in the test folder. A separate test checks that UserDataForm takes its operators from
 * SettingsUsers.xml.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

namespace CrimpControlSoftware.Tests
{
    public class CertificateTests
    {
        private HistoryRecordClass record;

        public CertificateTests()
        {
            TestEnvironment.Start();
            HistoryCollection history = new HistoryCollection();
            // In each line the second field is the status: 0 is conform, anything else is not. So
            // "3;1" is the only non-conform cycle.
            foreach (string line in new[] { "1;0", "2;0", "3;1" })
                history.Add(new HistoryClass(line.Split(';')));
            DeviceDocument doc = new DeviceDocument();
            doc.mName = "CT-400";
            doc.mID = "SN0042";
            doc.mVersion = "6.2";
            doc.mSettingsDoc.Crimps_number = "1203";
            record = new HistoryRecordClass(history, doc, new WorksiteClass("Site A"), new[] { "checked", "", "", "", "", "" });
        }

        private string Export(System.Action<HistoryRecordClass> export, string name)
        {
            string path = Path.Combine(TestEnvironment.Folder, name);
            List<string> seen = new List<string>();
            // The export opens a save dialog. The timer answers it with the given path, and the
            // caller then reads the file from that path.
            using (System.Windows.Forms.Timer answer = TestEnvironment.AnswerDialogs(seen, path))
                export(record);
            return path;
        }

        [Fact]
        public void CertificateIsAPdfOfTheRecord()
        {
            UserDataClass operatorData = new UserDataClass();
            operatorData.lastname = "Doe";
            string path = Export(r => CertificateGenerator.CreateCertificate(new DeviceDocument(), r, operatorData), "certificate.pdf");
            byte[] pdf = File.ReadAllBytes(path);
            Assert.StartsWith("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
            // The summary page and one page of cycle details.
            Assert.Contains("/Count 2", Encoding.ASCII.GetString(pdf));
        }

        [Fact]
        public void CsvHoldsTheSerialVersionTotalsAndEachCycle()
        {
            string csv = File.ReadAllText(Export(CertificateGenerator.ExportHistoryToCSV, "history.csv"));
            Assert.Contains("Serial number: SN0042", csv);
            Assert.Contains("Version: 6.2", csv);
            Assert.Contains("Total of not conform cycles: 1", csv);
            // The non-conform cycle 3 is listed as NO.
            Assert.Contains("3;NO", csv);
        }

        [Fact]
        public void ExcelWorkbookHoldsTheSameFigures()
        {
            string path = Export(CertificateGenerator.ExportHistoryToExcel, "history.xls");
            NPOI.SS.UserModel.ISheet sheet;
            using (FileStream stream = new FileStream(path, FileMode.Open))
                sheet = new NPOI.HSSF.UserModel.HSSFWorkbook(stream).GetSheetAt(0);
            Assert.Equal("SN0042", sheet.GetRow(4).GetCell(1).StringCellValue);
            Assert.Equal("6.2", sheet.GetRow(5).GetCell(1).StringCellValue);
            // NumericCellValue needs a numeric cell, so the crimp count kept as the string "1203"
            // must reach the sheet as a number. As a text cell, this read would throw.
            Assert.Equal(1203, sheet.GetRow(6).GetCell(1).NumericCellValue);
        }

        [Fact]
        public void OperatorsAreKeptInTheUsersFile()
        {
            UserDataCollection users = new UserDataCollection();
            UserDataClass user = new UserDataClass();
            user.username = "jdoe";
            users.Add(user);
            using (FileStream stream = new FileStream(Path.Combine(TestEnvironment.Folder, "SettingsUsers.xml"), FileMode.Create))
                users.SaveAsXML(stream);

            UserDataForm form = new UserDataForm();
            // The form reads SettingsUsers.xml from the test folder when it is built and selects
            // the first user listed there.
            Assert.Equal("jdoe", form.selection.username);

            // A users file in another form lists nobody.
            File.WriteAllText(Path.Combine(TestEnvironment.Folder, "SettingsUsers.xml"), "<users />");
            // The file holds no users in the expected form, so the selection's username is the
            // empty string.
            Assert.Equal("", new UserDataForm().selection.username);
        }
    }
}

/*
 * Calls every web service on the running site as an outside client would: SOAP through basicHttp
 * channels from Sylatro.Channel, REST, JSON and data-service endpoints through plain HTTP GET and
 * POST, and one HTTP handler. Rows are usually prepared or checked directly through the business
 * components, which share the site's database. That makes each test depend on both paths seeing
 * the same data. Ids are fresh Guids, and assertions search responses for them, because other
 * tests leave rows behind.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using Sylatro.BusinessEntities;
using Sylatro.BusinessLogic.BusinessComponents;
using Sylatro.ServiceContracts;
using Sylatro.ServiceContracts.DataContracts;
using Sylatro.ServiceContracts.MessageContracts;
using Xunit;

namespace Sylatro.Tests
{
    /// <summary>
    /// Each service called as a client calls it, on the started site.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// Site ends with a slash, so the address is relative. WebClient throws WebException on an
        /// error status, which the data-service test relies on.
        /// </summary>
        private static string Get(string address)
        {
            return new WebClient().DownloadString(Sylatro.Site + address);
        }

        [Fact]
        public void LibraryServiceAnswersFindsAndUpdatesCategories()
        {
            var service = Sylatro.Channel<ISylatroLibraryService>("SylatroLibraryService.svc");
            Assert.Equal("server running", service.GetStatus());
            // LogService must come back to the client as a SOAP fault.
            Assert.Throws<FaultException>(() => service.LogService("hello"));

            var modified = new ExamCategory { Id = Guid.NewGuid(), Name = "old" };
            var deleted = new ExamCategory { Id = Guid.NewGuid(), Name = "deleted" };
            // Two of the categories are stored first, so the service call has existing rows to
            // modify and delete.
            Sylatro.Resolve<IBCExams>().AddCategories(new[] { modified, deleted });
            var added = new ExamCategory { Id = Guid.NewGuid(), Name = "soap" };
            modified.Name = "modified";
            modified.MarkAsModified();
            // Deleted is set straight on the tracker, so one request carries additions, a
            // modification and a deletion, each told apart by its tracked state.
            deleted.ChangeTracker.State = ObjectState.Deleted;
            service.UpdateExamCategory(new UpdateExamCategoryRequest { Categories = new List<ExamCategory> { added, modified, deleted } });
            var all = service.FindExamCategories(new FindCategoryRequest { Operation = DCExamFindCategoryOperation.ALL }).ExamCategories.ToList();
            Assert.Contains(all, c => c.Id == added.Id);
            Assert.Contains(all, c => c.Id == modified.Id && c.Name == "modified");
            Assert.DoesNotContain(all, c => c.Id == deleted.Id);
            // The NONE operation must return an empty list and not a failure.
            Assert.Empty(service.FindExamCategories(new FindCategoryRequest { Operation = DCExamFindCategoryOperation.NONE }).ExamCategories);
        }

        [Fact]
        public void MaintenanceOperationsSaveTheWrappedEntity()
        {
            var service = Sylatro.Channel<ISylatroLibraryService>("SylatroLibraryService.svc");
            var category = new ExamCategory { Id = Guid.NewGuid(), Name = "maintained" };
            var exam = new Exam { Id = Guid.NewGuid(), Name = "maintained", ExamCategory = new ExamCategory { Id = Guid.NewGuid(), Name = "its" } };
            service.MaintenanceExamCategory(new DCE<ExamCategory> { Entity = category });
            service.MaintenanceExam(new DCE<Exam> { Entity = exam });
            Assert.Contains(service.FindExamCategories(new FindCategoryRequest { Operation = DCExamFindCategoryOperation.ALL }).ExamCategories, c => c.Id == category.Id);
            Assert.Equal("its", Sylatro.Resolve<IBCExams>().GetExams().Single(e => e.Id == exam.Id).ExamCategory.Name);
        }

        [Fact]
        public void LibraryWebAveragesTheRegisteredCalls()
        {
            var service = Sylatro.Channel<ISylatroLibraryWeb>("SylatroLibraryWeb.svc");
            // The date is compared with the client's local clock, with one minute of slack either
            // way.
            Assert.InRange(service.GetSystemDate(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            var category = new ExamCategory { Id = Guid.NewGuid(), Name = "web" };
            Sylatro.Resolve<IBCExams>().AddCategoria(category);
            Assert.Contains(service.FindExamCategories(DCExamFindCategoryOperation.ALL), c => c.Id == category.Id);
            Assert.Empty(service.FindExamCategories(DCExamFindCategoryOperation.NONE));
            Guid operation = Guid.NewGuid();
            // A module name unique to this run keeps calls from other tests, such as the JSON one
            // that uses module "M", out of this average.
            string module = operation.ToString();
            service.RegisterMethodInterceptor(Guid.NewGuid(), "S", Guid.Empty, operation, module, "C", "M", "2010-09-13T08:39:30.686341Z");
            // The two timestamps are in different text formats and are 500 ms apart (31.186341 s
            // minus 30.686341 s), which is the average the next line expects.
            service.RegisterMethodInterceptor(Guid.NewGuid(), "S", Guid.Empty, operation, module, "C", "M", "2010-09-13 08:39:31.186341 UTC");
            Assert.Equal(500, service.GetOperationAverage("S", module, "C", "M"));
        }

        [Fact]
        public void TransactionServicesStoreCustomersAndStudents()
        {
            var customer = new Customer { Id = Guid.NewGuid(), Name = "Eva", LastName = "Ruiz" };
            Sylatro.Channel<ISylatroLibraryTransactionService>("SylatroLibraryTransactionService.svc").MaintenanceCustomer(customer);
            // The customer is read through the business component, so a pass shows the
            // transactional service wrote it to the shared database.
            Assert.Equal("Ruiz", Sylatro.Resolve<IBCCustomers>().GetOne(customer.Id).LastName);

            var student = new Student { Id = Guid.NewGuid() };
            Sylatro.Channel<ISkySchoolTransactionService>("SkySchoolTransactionService.svc").MaintenanceStudent(student);
            Assert.Contains(new SkySchoolContainer().Students, s => s.Id == student.Id);
        }

        [Fact]
        public void SecurityTestReportsTheCaller()
        {
            // An anonymous basicHttp caller is expected to be reported as not authenticated.
            Assert.StartsWith("UnAuthenticate", Sylatro.Channel<ISylatroSecurityTest>("SylatroSecurityTest.svc").GetStatus("x"));
        }

        [Fact]
        public void RestAndJsonServicesAnswer()
        {
            var category = new ExamCategory { Id = Guid.NewGuid(), Name = "rest" };
            Sylatro.Resolve<IBCExams>().AddCategoria(category);
            Assert.Contains(DateTime.Now.Year.ToString(), Get("SylatroLibraryRest.svc/GetSystemDate"));
            // The REST endpoint answers in XML and its JSON twin in JSON, so each check looks for
            // the Id in that format.
            Assert.Contains("<Id>" + category.Id + "</Id>", Get("SylatroLibraryRest.svc/ExamCategories"));
            Assert.StartsWith("\"", Get("SylatroLibraryJson.svc/GetSystemDate"));
            Assert.Contains("\"Id\":\"" + category.Id + "\"", Get("SylatroLibraryJson.svc/ExamCategories"));

            Guid audit = Guid.NewGuid();
            // Parameters go in the query string of a GET. The audit list read next must then
            // include the new Id.
            Get("SylatroLibraryJson.svc/RegisterMethodInterceptor?Id=" + audit + "&Solution=S&Application=" + Guid.Empty
                + "&Operation=" + Guid.Empty + "&Module=M&ClassName=C&MethodName=M");
            Assert.Contains("\"Id\":\"" + audit + "\"", Get("SylatroLibraryJson.svc/GetMethodAuditInfo"));
        }

        [Fact]
        public void DomainServiceQueriesAndSubmits()
        {
            var exam = new Exam { Id = Guid.NewGuid(), Name = "ria", ExamCategory = new ExamCategory { Id = Guid.NewGuid(), Name = "ria" } };
            Sylatro.Resolve<IBCExams>().AddExam(exam);
            Assert.Contains("\"Id\":\"" + exam.Id + "\"", Get("SylatroDomainService.svc/GetExam"));

            Guid added = Guid.NewGuid();
            // The placeholders are filled with Replace and not string.Format, because the JSON
            // braces would break format parsing. __type names the concrete data contract for the
            // JSON serializer.
            string entity = "{\"__type\":\"ExamCategory:#Sylatro.BusinessEntities\",\"Id\":\"{0}\",\"Name\":\"{1}\"}";
            var client = new WebClient();
            client.Headers[HttpRequestHeader.ContentType] = "application/json";
            // One POST carries an Insert and an Update as a JSON array, and the service must
            // answer the literal true.
            Assert.Equal("true", client.UploadString(Sylatro.Site + "SylatroDomainService.svc/SubmitChanges", "["
                + "{\"Operation\":\"Insert\",\"Entity\":" + entity.Replace("{0}", added.ToString()).Replace("{1}", "new") + "},"
                + "{\"Operation\":\"Update\",\"Entity\":" + entity.Replace("{0}", exam.ExamCategory.Id.ToString()).Replace("{1}", "renamed") + "}]"));
            string categories = Get("SylatroDomainService.svc/GetExamCategories");
            // Both checks rely on the serializer writing Id before Name.
            Assert.Contains("\"Id\":\"" + added + "\",\"Name\":\"new\"", categories);
            Assert.Contains("\"Id\":\"" + exam.ExamCategory.Id + "\",\"Name\":\"renamed\"", categories);
        }

        [Fact]
        public void DataServiceServesChatMessagesOnly()
        {
            // The data service wraps results in the verbose JSON "d" object. ChatMessages must be
            // readable, and Customers must be refused with 403.
            Assert.StartsWith("{\"d\":[", Get("SylatroLibrary.svc/ChatMessages"));
            var refused = Assert.Throws<WebException>(() => Get("SylatroLibrary.svc/Customers"));
            Assert.Equal(HttpStatusCode.Forbidden, ((HttpWebResponse)refused.Response).StatusCode);
        }

        [Fact]
        public void ImageHandlerServesTheStoredJpeg()
        {
            Guid id = Guid.NewGuid();
            var jpeg = new MemoryStream();
            // A 4 by 4 bitmap gives a small valid JPEG to store.
            new Bitmap(4, 4).Save(jpeg, ImageFormat.Jpeg);
            // The row is written directly with the test assembly's own connection string, so the
            // handler is tested apart from any service that stores images.
            using (var connection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["SylatroLibrary"].ConnectionString))
            {
                var command = new SqlCommand("insert into Images (Id, Image, ImageType) values (@Id, @Image, 'jpeg')", connection);
                command.Parameters.AddWithValue("@Id", id);
                command.Parameters.AddWithValue("@Image", jpeg.ToArray());
                connection.Open();
                command.ExecuteNonQuery();
            }
            var client = new WebClient();
            byte[] image = client.DownloadData(Sylatro.Site + "SylatroImageHandler.ashx?id=" + id);
            Assert.Equal("image/jpeg", client.ResponseHeaders[HttpResponseHeader.ContentType]);
            // A JPEG starts with the bytes FF D8, so a correct body starts with them.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, image.Take(2));
            // An id that is not a Guid must give an empty body and not an error.
            Assert.Empty(client.DownloadData(Sylatro.Site + "SylatroImageHandler.ashx?id=nothing"));
        }
    }
}

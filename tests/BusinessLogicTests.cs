/*
 * Exercises the business components and the Kind repositories against the database that the shared
 * Sylatro class starts on first use. Each test creates entities with fresh Guids, writes them
 * through one component or repository and reads them back through the same or another one. Tests
 * share one database, so assertions look for their own rows and do not count totals. The Kind
 * tests pick repositories by the container's registration names, and the last test calls a native
 * library directly.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel.Description;
using Sylatro.BusinessEntities;
using Sylatro.BusinessLogic.BusinessComponents;
using Sylatro.BusinessLogic.DataAccess;
using Sylatro.BusinessLogic.ResourceAccess.WinApiAccess;
using Xunit;

namespace Sylatro.Tests
{
    public class BusinessLogicTests
    {
        /// <summary>
        /// Resolving here runs Sylatro's static setup on first use, and xUnit builds a new instance
        /// of this class for every test.
        /// </summary>
        private readonly IBCExams exams = Sylatro.Resolve<IBCExams>();
        private readonly IBCCustomers customers = Sylatro.Resolve<IBCCustomers>();

        [Fact]
        public void ExamCategoriesAreAddedListedUpdatedAndDeleted()
        {
            var one = new ExamCategory { Id = Guid.NewGuid(), Name = "one" };
            var more = new[] { new ExamCategory { Id = Guid.NewGuid(), Name = "two" }, new ExamCategory { Id = Guid.NewGuid(), Name = "three" } };
            exams.AddCategoria(one);
            exams.AddCategories(more);
            // Adding is expected to leave the entity's change tracker Unchanged.
            Assert.Equal(ObjectState.Unchanged, one.ChangeTracker.State);
            // This only checks that the three names are among the listed names, since categories
            // from other tests may also be present.
            Assert.Subset(exams.GetCategorias().Select(c => c.Name).ToList().ToHashSet(), new[] { "one", "two", "three" }.ToHashSet());

            ExamCategory stored = exams.GetCategory(one.Id);
            stored.Name = "renamed";
            // The state is set to Modified by hand before the update, so the entity reaches the
            // update path marked as changed.
            stored.MarkAsModified();
            exams.UpdateCategory(stored);
            Assert.Equal("renamed", exams.GetCategory(one.Id).Name);

            exams.DeleteCategoria(stored);
            Assert.Null(exams.GetCategory(one.Id));
        }

        [Fact]
        public void ExamsAreAddedWithTheirCategoryUpdatedAndDeleted()
        {
            var exam = new Exam { Id = Guid.NewGuid(), Name = "algebra", ExamCategory = new ExamCategory { Id = Guid.NewGuid(), Name = "maths" } };
            exams.AddExam(exam);
            // The category was created inside the exam and was never added on its own, so reading
            // its name back shows it was stored with the exam.
            Assert.Equal("maths", exams.GetExams().Single(e => e.Id == exam.Id).ExamCategory.Name);

            exam.Name = "geometry";
            exams.UpdateExam(exam);
            Exam stored = exams.GetExam(exam.Id);
            Assert.Equal("geometry", stored.Name);
            Assert.Equal(exam.ExamCategory.Id, stored.ExamCategory.Id);

            exams.DeleteExam(stored);
            Assert.Null(exams.GetExam(exam.Id));
            // The exam object still holds the deleted Id, and updating it is expected to fail with
            // System.Data's DeletedRowInaccessibleException and not to insert it again.
            Assert.Throws<DeletedRowInaccessibleException>(() => exams.UpdateExam(exam));
        }

        [Fact]
        public void CustomersAreAddedReadUpdatedAndDeleted()
        {
            var customer = new Customer { Id = Guid.NewGuid(), Name = "Ana", LastName = "Lopez" };
            customers.Add(customer);
            customer.LastName = "Garcia";
            customers.Update(customer);
            Assert.Equal("Garcia", customers.GetOne(customer.Id).LastName);

            customers.Delete(customer);
            Assert.Null(customers.GetOne(customer.Id));
            // GetOne takes a nullable Id, and null gives null.
            Assert.Null(customers.GetOne(null));
            Assert.Throws<DeletedRowInaccessibleException>(() => customers.Update(customer));
            // The component's contract can be hosted: its overloads carry distinct names.
            Assert.Equal(8, ContractDescription.GetContract(typeof(IBCCustomers)).Operations.Count);
        }

        [Fact]
        public void StudentIsAdded()
        {
            var student = new Student { Id = Guid.NewGuid() };
            Sylatro.Resolve<IBCSchool>().AddStudent(student);
            // A fresh SkySchoolContainer reads the store again, so the check sees what AddStudent
            // saved and not a cached object.
            Assert.Contains(new SkySchoolContainer().Students, s => s.Id == student.Id);
        }

        [Fact]
        public void KindsThroughSqlAreAddedReadAndDeleted()
        {
            IKindRepository sql = Sylatro.Resolve<IKindRepository>("SQL");
            var kind = new Kind { Id = Guid.NewGuid(), Title = "novel", Description = "long" };
            var batch = new[] { new Kind { Id = Guid.NewGuid(), Title = "poem" }, new Kind { Id = Guid.NewGuid(), Title = "essay" } };
            sql.Add(kind);
            // A second Add with the same Id must fail with SqlException.
            Assert.Throws<SqlException>(() => sql.Add(kind));
            sql.Add(batch);
            Assert.Equal("long", sql.GetOne(kind.Id).Description);
            Assert.Equal("essay", sql.GetOne(batch[1].Id).Title);

            sql.Delete(kind);
            sql.Delete(batch);
            Assert.All(batch.Concat(new[] { kind }), k => Assert.Null(sql.GetOne(k.Id)));
        }

        [Fact]
        public void KindsBatchAddStoresNoneWhenOneFails()
        {
            IKindRepository sql = Sylatro.Resolve<IKindRepository>("SQL");
            var first = new Kind { Id = Guid.NewGuid(), Title = "first" };
            // The batch holds the same entity twice, so its second insert fails. The next line
            // then requires that the first insert was not kept either.
            Assert.Throws<SqlException>(() => sql.Add(new[] { first, first }));
            Assert.Null(sql.GetOne(first.Id));
        }

        [Theory]
        [InlineData("EF")]
        [InlineData("ADOFAC")]
        [InlineData("DAB")]
        public void KindsAreListed(string repository)
        {
            var kind = new Kind { Id = Guid.NewGuid(), Title = "listed " + repository, Description = "d" };
            // Only the EF repository is used to write here; rows for ADOFAC and DAB are stored
            // through the SQL repository and only listed by the repository under test.
            Sylatro.Resolve<IKindRepository>(repository == "EF" ? "EF" : "SQL").Add(kind);
            Kind listed = Sylatro.Resolve<IKindRepository>(repository).GetAll().Single(k => k.Id == kind.Id);
            Assert.Equal(kind.Title, listed.Title);
            Assert.Equal("d", listed.Description);
        }

        [Fact]
        public void WinLibrarySums()
        {
            // 1.5, 2.25 and 3.75 are exact in binary floating point, so exact equality holds
            // without a tolerance.
            Assert.Equal(3.75, new SylatroWinLibrary().sum(1.5, 2.25));
        }
    }
}

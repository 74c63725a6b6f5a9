/*
 * Exercises services resolved through Sylatro.Resolve, plus a directly built MethodAuditService,
 * against their expected results. The translator must round-trip a customer through its data
 * contract and return an object unchanged when it already has the target type. Method audits are
 * grouped by operation to compute mean durations, and the interceptor must accept created
 * timestamps in two UTC spellings. The domain service must dispatch change-set entries by their
 * operation name, checked afterwards through IBCExams.
 */
using System;
using System.Linq;
using System.ServiceModel.DomainServices.Server;
using Infrastructure.Aspect.Inspectors;
using Infrastructure.Aspect.Services.Traslator;
using Sylatro.BusinessEntities;
using Sylatro.BusinessLogic.BusinessComponents;
using Sylatro.ServiceContracts.DataContracts;
using Sylatro.ServiceImplementation;
using Xunit;

namespace Sylatro.Tests
{
    public class AspectTests
    {
        [Fact]
        public void CustomerTranslatesToItsDataContractAndBack()
        {
            var translator = Sylatro.Resolve<IEntityTranslatorService>();
            var customer = new Customer { Id = Guid.NewGuid(), Name = "Ana", LastName = "Lopez" };
            DCCustomer contract = translator.Translate<DCCustomer>(customer);
            Assert.Equal(new object[] { customer.Id, "Ana", "Lopez" }, new object[] { contract.Id, contract.Name, contract.LastName });
            Customer back = translator.Translate<Customer>(contract);
            Assert.Equal(new object[] { customer.Id, "Ana", "Lopez" }, new object[] { back.Id, back.Name, back.LastName });
            // Translating to the type the object already has must give back that very instance,
            // not a new one.
            Assert.Same(customer, translator.Translate<Customer>(customer));
        }

        [Fact]
        public void TimeAverageIsTheMeanSpanOfEachOperation()
        {
            var audits = new MethodAuditService();
            DateTime start = new DateTime(2010, 9, 13, 8, 0, 0);
            Guid first = Guid.NewGuid(), second = Guid.NewGuid();
            foreach (var (operation, seconds) in new[] { (first, 0), (first, 1), (second, 10), (second, 13), (second, 12) })
                audits.AddMethodAudit(new MethodAudit { Operation = operation, Solution = "S", Module = "M", ClassName = "C", Method = "F", Created = start.AddSeconds(seconds) });
            // This audit shares operation first but belongs to another method, so it must not
            // stretch first's span to an hour.
            audits.AddMethodAudit(new MethodAudit { Operation = first, Solution = "S", Module = "M", ClassName = "C", Method = "Other", Created = start.AddHours(1) });
            // Operation first spans 0 to 1 s; second spans 10 to 13 s, its earliest to latest
            // entry rather than first to last inserted (which would give 2 s and a mean of 1500).
            // The mean of 1 s and 3 s is 2 s, expected as 2000, that is in milliseconds.
            Assert.Equal(2000, audits.GetTimeAverage("S", "M", "C", "F"));
            // A method with no matching audits must give 0.
            Assert.Equal(0, audits.GetTimeAverage("S", "M", "C", "Missing"));
        }

        [Theory]
        [InlineData("2010-09-13T08:39:30.686341Z")]
        [InlineData("2010-09-13 08:39:30.686341 UTC")]
        public void InterceptorTakesCreatedWithOrWithoutUtc(string created)
        {
            Guid id = Guid.NewGuid();
            Sylatro.Resolve<SylatroLibraryWeb>().RegisterMethodInterceptor(id, "S", Guid.Empty, Guid.Empty, "M", "C", "F", created);
            MethodAudit audit = Sylatro.Resolve<IMethodAuditService>().GetAll().Single(a => a.Id == id);
            // The fraction .686341 s is 6,863,410 ticks of 100 ns; both the Z form and the
            // trailing UTC form must yield this same instant.
            Assert.Equal(new DateTime(2010, 9, 13, 8, 39, 30, DateTimeKind.Utc).AddTicks(6863410), audit.Created.ToUniversalTime());
        }

        [Fact]
        public void SubmitCallsInsertUpdateOrDeleteByOperation()
        {
            var service = Sylatro.Resolve<SylatroDomainService>();
            var kept = new ExamCategory { Id = Guid.NewGuid(), Name = "kept" };
            var gone = new ExamCategory { Id = Guid.NewGuid(), Name = "gone" };
            Assert.True(service.Submit(new ChangeSet(new[]
            {
                new ChangeSetEntry { Operation = "Insert", Entity = kept },
                new ChangeSetEntry { Operation = "Insert", Entity = gone }
            })));
            kept.Name = "changed";
            // The result of this submit is not asserted; its effects are checked by reading the
            // categories back.
            service.Submit(new ChangeSet(new[] { new ChangeSetEntry { Operation = "Update", Entity = kept }, new ChangeSetEntry { Operation = "Delete", Entity = gone } }));
            IBCExams exams = Sylatro.Resolve<IBCExams>();
            Assert.Equal("changed", exams.GetCategory(kept.Id).Name);
            Assert.Null(exams.GetCategory(gone.Id));
            // An operation name other than Insert, Update or Delete must make Submit throw.
            Assert.ThrowsAny<Exception>(() => service.Submit(new ChangeSet(new[] { new ChangeSetEntry { Operation = "Merge", Entity = kept } })));
        }
    }
}

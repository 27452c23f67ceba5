using System;
using OblaVo.Bacchus.Security.Common;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Security.Tests
{
    public class DynamicStateDefinitionTests
    {
        [Fact]
        public void StateDefinitionTextIsReadIntoItsConditions()
        {
            // The text is XML, and the conditions keep document order: index 0 is the StatusID
            // condition and index 1 the department one.
            var def = new DynamicStateDefinition("<DynamicStateDefinition><ID>21</ID><OrOperator>true</OrOperator><MatchConditions>"
                + "<MatchCondition><PropertyName>StatusID</PropertyName><MatchValue>3</MatchValue><ValueType>int</ValueType><Operator>NotEqual</Operator></MatchCondition>"
                + "<MatchCondition><PropertyName>DocumentRelatedDepartmentID</PropertyName><MatchDepartmentID>true</MatchDepartmentID></MatchCondition>"
                + "</MatchConditions></DynamicStateDefinition>");

            Assert.Equal(21, def.ID);
            Assert.True(def.OrOperator);
            Assert.Equal(2, def.MatchConditions.Count);
            Assert.Equal(CompareMethod.NotEqual, def.MatchConditions[0].Operator);
            Assert.Equal("3", def.MatchConditions[0].MatchValue);
            Assert.True(def.MatchConditions[1].MatchDepartmentID);
            // A condition with no Operator element reads as Equals. MatchValue stays the raw
            // string "3" even though ValueType says int.
            Assert.Equal(CompareMethod.Equals, def.MatchConditions[1].Operator);

            // Callers (XpoConditionalTranslatorBase) count on unreadable text throwing.
            Assert.ThrowsAny<Exception>(() => new DynamicStateDefinition("DocumentTypeID=3"));
        }
    }
}

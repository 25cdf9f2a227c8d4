using System.Collections.Generic;
using Entity;
using Xunit;

namespace Tests
{
    public class EntityTests
    {
        [Fact]
        public void BindableClassesNameTheChangedProperty()
        {
            var contact = new ContactInfo();
            var names = new List<string>();
            contact.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            contact.Name = "a";
            contact.IsUnread = true;
            Assert.Equal(new[] { "Name", "IsUnread" }, names);
        }
    }
}

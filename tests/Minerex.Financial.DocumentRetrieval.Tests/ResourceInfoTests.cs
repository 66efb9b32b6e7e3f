/*
 * Checks that ResourceInfo behaves as a value: two instances built from the same seven values are
 * equal, hash alike and find the same dictionary entry, while changing any single value, or
 * comparing with null or a string, gives inequality.
 */
namespace Minerex.Financial.DocumentRetrieval.Tests
{
    using System;
    using System.Collections.Generic;
    using Minerex.Financial.DocumentRetrieval.Interfaces;
    using Xunit;

    public class ResourceInfoTests
    {
        private static ResourceInfo Info()
        {
            return new ResourceInfo { ResourceId = "r", Status = ResourceStatus.Available, MimeType = "m", ModifiedDate = DateTime.MinValue, UserId = "u", PreferredFileName = "f", RequiresWatermark = true };
        }

        [Fact]
        public void SameValuesFindTheSameCacheEntry()
        {
            Assert.True(Info().Equals(Info()));
            Assert.Equal(Info().GetHashCode(), Info().GetHashCode());
            // The lookup key is a separate instance from the stored one, so it only succeeds when
            // Equals and GetHashCode agree.
            Assert.Equal(1, new Dictionary<ResourceInfo, int> { { Info(), 1 } }[Info()]);
        }

        [Fact]
        public void AnyChangedValueOrOtherObjectIsUnequal()
        {
            // Each action changes exactly one value on a fresh copy, so a failure points at the
            // one value Equals ignores.
            foreach (var change in new Action<ResourceInfo>[]
            {
                i => i.ResourceId = "x",
                i => i.Status = ResourceStatus.Denied,
                i => i.MimeType = "x",
                i => i.ModifiedDate = DateTime.MaxValue,
                i => i.UserId = "x",
                i => i.PreferredFileName = "x",
                i => i.RequiresWatermark = false
            })
            {
                var other = Info();
                change(other);
                Assert.False(Info().Equals(other));
            }
            Assert.False(Info().Equals(null));
            Assert.False(Info().Equals("r"));
        }
    }
}

/*
 * Builds a bare entity system with an EntityRangeSystem centred on a Player entity. It checks
 * which components fall in the smaller and the larger range, how the sets follow the player on an
 * update, and that Stop clears them.
 */
using Microsoft.Xna.Framework;
using MonoGame.Extended;
using MonoGame.Extended.Entities;
using Xunit;

namespace talvoVan.Tests
{
    public class RangeSystemTests
    {
        [Fact]
        public void RangeSystemKeepsTheEntitiesWithinItsRangesAroundTheUpdateEntity()
        {
            EntityComponentSystem ecs = new EntityComponentSystem();
            // The first size is the near range, the second the wider one; the flag passed to
            // GetComponents picks the set, false for the near one.
            EntityRangeSystem range = new EntityRangeSystem(ecs, new Size2(100, 50), new Size2(200, 100));
            ecs.RegisterSystem(range);
            range.UpdateEntity = ecs.CreateEntity("Player", new Vector2(1000, 1000));

            SolidComponent near = new SolidComponent(10, 10);
            // 90 to the right and 40 up from the player, inside the 100 by 50 range.
            ecs.CreateEntity("near", new Vector2(1090, 960)).AttachComponent(near);
            SolidComponent middle = new SolidComponent(10, 10);
            // 150 to the left: beyond the near range but within the 200 by 100 one.
            ecs.CreateEntity("middle", new Vector2(850, 1000)).AttachComponent(middle);
            SolidComponent away = new SolidComponent(10, 10);
            // 150 below, outside both ranges until the player moves.
            ecs.CreateEntity("away", new Vector2(1000, 1150)).AttachComponent(away);
            SkipInRangeSystemComponent always = new SkipInRangeSystemComponent();
            // Far away, yet still listed because it carries SkipInRangeSystemComponent.
            ecs.CreateEntity("background", new Vector2(9000, 9000)).AttachComponent(always);

            range.Start();

            Assert.Equal(new[] { near }, range.GetComponents<SolidComponent>(false));
            Assert.Equal(new[] { near, middle }, range.GetComponents<SolidComponent>(true));
            Assert.Contains(always, range.GetComponents<SkipInRangeSystemComponent>(false));

            // The sets follow the update entity on the next update, and Stop empties them.
            range.UpdateEntity.Position = new Vector2(1000, 1140);
            // Registered above, the system refreshes its sets during this update; the player now
            // sits 10 above away and 180 below near.
            ecs.Update(new GameTime());
            Assert.Equal(new[] { away }, range.GetComponents<SolidComponent>(false));
            range.Stop();
            Assert.Empty(range.GetComponents<SolidComponent>(true));
        }
    }
}

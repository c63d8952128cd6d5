/*
 * Component attaching an UpdateAI object to an entity. It is set at construction and can be
 * replaced later.
 */
using MonoGame.Extended.Entities.Components;

namespace talvoVan
{
  class EntityUpdateAIComponent : EntityComponent
  {
    public UpdateAI UpdateAI { get; set; }

    public EntityUpdateAIComponent(UpdateAI updateAI)
    {
      UpdateAI = updateAI;
    }
  }
}

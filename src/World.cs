/*
 * Game state: PiperMain.p holds a Game whose World owns the world data (research unlocks and
 * inventory) and creates props. createProp lays each prop out in zeroed native memory from its
 * prototype and hands back a handle wrapping the raw pointer. The get overloads return the pointer
 * they are given.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class PiperMain {
    public static PiperMain p;

    public Game game;
}

public class Game {
    public World world;
}

/// <summary>
/// The game's world: its props live in unmanaged memory that lasts as long as the game.
/// </summary>
public unsafe class World {
    public readonly WorldData data = new WorldData();

    public Node* get(NodeHandle handle) {
        return handle.p;
    }

    public ConnectionPoint* get(ConnectionPoint* point) {
        return point;
    }

    /// <summary>
    /// Builds a prop with the nodes and connection points of its prototype.
    /// </summary>
    public PropHandle createProp(PropPrototypeId prototypeId) {
        PropPrototype prototype = PropPrototypes.instance[prototypeId];
        // Zeroed memory means every field starts at 0: no upgrade bits, zeroed prop data,
        // unsatisfied nodes, null links and no current fluid.
        var prop = (Prop*)NativeMemory.AllocZeroed((nuint)sizeof(Prop));
        prop->prototypeId = prototypeId;
        // Set to -1 because a zeroed 0 would select recipe 0; GetCurrentRecipe treats below 0 as
        // running none.
        prop->data.slotCrafter.recipeIndex = -1;
        // One Node per prototype node, so getNode(i) is valid only for i below the prototype's
        // node count.
        prop->nodes = (Node*)NativeMemory.AllocZeroed((nuint)prototype.nodes.Count, (nuint)sizeof(Node));
        for (int i = 0; i < prototype.nodes.Count; i++) {
            List<ConnectionPointPrototype> connections = prototype.nodes[i].connections;
            Node* node = prop->nodes + i;
            node->connectionPointCount = connections.Count;
            // Each node gets its own point array in the prototype's order, so
            // getConnectionPoint(j) needs j below connectionPointCount.
            node->connectionPoints = (ConnectionPoint*)NativeMemory.AllocZeroed((nuint)connections.Count, (nuint)sizeof(ConnectionPoint));
            for (int j = 0; j < connections.Count; j++) {
                node->connectionPoints[j].connectionType = connections[j].connectionType;
                node->connectionPoints[j].staticItemType = connections[j].staticItemType;
            }
        }
        return new PropHandle { p = prop };
    }
}

public class WorldData {
    public readonly ResearchData researchData = new ResearchData();

    public readonly Inventory inventory = new Inventory();
}

public class ResearchData {
    public readonly HashSet<ResearchId> unlocked = new HashSet<ResearchId>();

    public bool getUnlocked(ResearchId id) {
        return unlocked.Contains(id);
    }
}

public class Inventory {
    public readonly Dictionary<InventoryItemPrototypeId, int> counts = new Dictionary<InventoryItemPrototypeId, int>();

    public int getCount(InventoryItemPrototypeId id) {
        // TryGetValue leaves count at 0 for an unseen item, so this returns 0 where the counts
        // indexer would throw.
        counts.TryGetValue(id, out int count);
        return count;
    }
}

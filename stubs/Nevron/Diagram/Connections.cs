// Stand-in for the diagram library (Nevron.Diagram): ports and plugs of shapes, and the
// connectors (cables) whose plugs are glued to ports.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Nevron.Dom;
using Nevron.GraphicsCore;

namespace Nevron.Diagram
{
    [Serializable]
    public abstract class NConnectionPoint : NDiagramElement
    {
        /// <summary>The shape the point belongs to (its collection's owner).</summary>
        public NShape Shape => ParentNode?.ParentNode as NShape;

        /// <summary>The points connected to this one.</summary>
        public NNodeList ConnectedPoints { get; } = new NNodeList();

        /// <summary>Where the point is drawn: the owning shape's center, or the point's own offset from its corner.</summary>
        public virtual NPointF Location
        {
            get
            {
                NShape shape = Shape;
                return shape == null ? new NPointF() : new NPointF(shape.Location.X + Offset.Width, shape.Location.Y + Offset.Height);
            }
        }

        public NSizeF Offset { get; set; }

        /// <summary>
        /// Glues this (outward) point to an inward port, off the port it was glued to; a port glued
        /// to a port brings its shape there, so the two meet (a plug follows its port). The document
        /// is asked first (Connecting, which may cancel) and told afterwards (Connected), the outward
        /// point's id first. Glued already, nothing changes.
        /// </summary>
        public bool Connect(NConnectionPoint inward)
        {
            if (InwardPort == inward)
            {
                return true;
            }
            NDocument document = Document ?? inward.Document;
            if (document != null && !document.EventSinkService.OnConnecting(document, UniqueId, inward.UniqueId))
            {
                return false;
            }
            if (InwardPort != null)
            {
                Unlink(InwardPort);
            }
            Link(inward);
            NShape shape = this is NPort ? Shape : null;
            NPointF from = Location, to = inward.Location;
            if (shape != null && (from.X != to.X || from.Y != to.Y))
            {
                shape.Location = new NPointF(shape.Location.X + to.X - from.X, shape.Location.Y + to.Y - from.Y);
            }
            document?.EventSinkService.OnConnected(document, UniqueId, inward.UniqueId);
            return true;
        }

        /// <summary>Takes this point off every point it is connected to.</summary>
        public void Disconnect()
        {
            foreach (NConnectionPoint other in ConnectedPoints.OfType<NConnectionPoint>().ToList())
            {
                NDocument document = Document ?? other.Document;
                // the outward point's id first, as on connecting
                Guid outward = InwardPort == other ? UniqueId : other.UniqueId, inward = InwardPort == other ? other.UniqueId : UniqueId;
                if (document != null && !document.EventSinkService.OnDisconnecting(document, outward, inward))
                {
                    continue;
                }
                Unlink(other);
                document?.EventSinkService.OnDisconnected(document, outward, inward);
            }
        }

        /// <summary>The port this (outward) point is glued to.</summary>
        public NPort InwardPort { get; private set; }

        protected virtual void Link(NConnectionPoint inward)
        {
            ConnectedPoints.Add(inward);
            inward.ConnectedPoints.Add(this);
            InwardPort = inward as NPort;
        }

        protected virtual void Unlink(NConnectionPoint other)
        {
            ConnectedPoints.Remove(other);
            other.ConnectedPoints.Remove(this);
            if (InwardPort == other)
            {
                InwardPort = null;
            }
            if (other.InwardPort == this)
            {
                other.InwardPort = null;
            }
        }
    }

    /// <summary>Which way a port connects.</summary>
    public enum PortType
    {
        Inward,
        Outward,
        InwardAndOutward
    }

    [Serializable]
    public class NPort : NConnectionPoint
    {
        /// <summary>Which way the port connects: inward takes others' plugs and ports, outward glues to others.</summary>
        public PortType Type { get; set; }

        /// <summary>True for a port that connects to other ports' inward side.</summary>
        public bool IsOutward
        {
            get { return Type != PortType.Inward; }
            set { Type = value ? PortType.Outward : PortType.Inward; }
        }

        /// <summary>The outward ports and plugs connected to this port.</summary>
        public NNodeList OutwardPorts => ConnectedPoints;
    }

    [Serializable]
    public class NPointPort : NPort
    {
        public NPointPort()
        {
        }

        public NPointPort(NSizeF offset)
        {
            Offset = offset;
        }

        /// <summary>The shape the offset is taken from: the owning shape itself or one of its parts (empty: the owner).</summary>
        public Guid AnchorUniqueId { get; set; }

        /// <summary>The anchor shape's corner plus the port's offset.</summary>
        public override NPointF Location
        {
            get
            {
                NShape shape = Shape;
                NShape anchor = shape == null || AnchorUniqueId == Guid.Empty || shape.UniqueId == AnchorUniqueId
                    ? shape
                    : shape.GetDescendantFromUniqueId(AnchorUniqueId, -1) as NShape ?? shape;
                return anchor == null ? base.Location : new NPointF(anchor.Location.X + Offset.Width, anchor.Location.Y + Offset.Height);
            }
        }
    }

    [Serializable]
    public class NPlug : NConnectionPoint
    {
        public override NPointF Location => InwardPort != null ? InwardPort.Location : base.Location;
    }

    [Serializable]
    public class NStartPlug : NPlug
    {
    }

    [Serializable]
    public class NEndPlug : NPlug
    {
    }

    public enum ConnectorType
    {
        Line,
        DynamicHV
    }

    /// <summary>A cable: a line between its start and end plugs, through its points.</summary>
    [Serializable]
    public class NRoutableConnector : NShape
    {
        public NRoutableConnector()
        {
            Plugs.InsertChild(0, new NStartPlug());
            Plugs.InsertChild(1, new NEndPlug());
        }

        public NPointF[] Points { get; set; } = new NPointF[0];

        /// <summary>Lays the line again from plug to plug.</summary>
        public void Reroute()
        {
            Points = new[] { StartPlug.Location, EndPlug.Location };
        }

        public override void Paint(Graphics graphics, bool selected)
        {
            PointF[] points = (StartPlug.InwardPort != null && EndPlug.InwardPort != null
                ? new[] { StartPlug.Location, EndPlug.Location }
                : Points).Select(p => (PointF)p).ToArray();
            if (points.Length < 2)
            {
                return;
            }
            using (var pen = new Pen(selected ? Color.Blue : Color.Black, selected ? 3 : 2))
            {
                graphics.DrawLines(pen, points);
            }
        }
    }

    /// <summary>The outline a view shows while a shape is dragged onto a port.</summary>
    [Serializable]
    public class NConnectShapeMovePreview : NShape
    {
    }
}

<?xml version="1.0" encoding="utf-8"?>
<!-- The plug-ins the Visual Styles Editor runs with. -->
<Profile>
  <PlugIn Name="PELTELOR.ElreVia.VisualStyles" />
  <PlugIn Name="VisualStylesEditor" />
</Profile>
